// Stand-in for the connectivity layer's data types (see Connectivity.cs).
namespace SeldeTec.Connectivity.DataTypes
{
    public enum DeviceMode
    {
        Normal,
        Test,
        Uefi
    }
}
