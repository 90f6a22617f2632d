namespace LibTRANSVERSE.Classes
{
    /// <summary>
    /// Bundles an animation name with two frame counts. All three are fixed once constructed, as
    /// the properties have no setters.
    /// </summary>
    public class AnimationDetails
    {

        public string Item1 { get; }
        public int Item2 { get; }
        public int Item3 { get; }

        /// <param name="animName">name of the animation</param>
        /// <param name="frames1">how much images used for that animation</param>
        /// <param name="frames2">if two frames are needed for that animation put the bumber of frames there</param>
        public AnimationDetails(string animName, int frames1, int frames2)
        {
            Item1 = animName;
            Item2 = frames1;
            Item3 = frames2;
        }
    }
}
