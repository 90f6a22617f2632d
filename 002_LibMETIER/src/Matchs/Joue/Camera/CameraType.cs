namespace LibMETIER.Matchs.Joue.Camera
{
    /// <summary>
    /// Les vues de la caméra du match joué (voir CameraInfo).
    /// </summary>
    public enum CameraType
    {
        _Coach,
        _TV,
        _2D_Vertical,
        _2D_Horizontal,
        _East,
        _North,
        _South,
        _SouthEast,
        _West,
        /// <summary>
        /// La vue par défaut : la première vue disponible de CameraInfo
        /// </summary>
        DEFAULT = _2D_Vertical
    }
}
