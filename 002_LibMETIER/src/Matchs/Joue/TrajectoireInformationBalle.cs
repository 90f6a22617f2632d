/*
 * Carries one point of the ball's path: its x, y and z coordinates, whether the ball is visible in
 * gameplay, and an untyped object for its 3D representation. The coordinates can be changed after
 * construction, while visibility and the representation are fixed by the constructor.
 */
namespace LibMETIER.Matchs.Joue
{
    public class TrajectoireInformationBalle
    {
        double _x;
        double _y;
        double _z;
        bool _isBallGameplayVisible;
        object _representation3DObject;

        public TrajectoireInformationBalle(double x, double y, double z, bool isBallGameplayVisible, object representation3D)
        {
            _x = x;
            _y = y;
            _z = z;
            _isBallGameplayVisible = isBallGameplayVisible;
            _representation3DObject = representation3D;
        }

        public double X { get => _x; set => _x = value; }
        public double Y { get => _y; set => _y = value; }
        public double Z { get => _z; set => _z = value; }
        public bool IsBallGameplayVisible { get => _isBallGameplayVisible; }
        public object Representation3DObject { get => _representation3DObject; }
    }
}
