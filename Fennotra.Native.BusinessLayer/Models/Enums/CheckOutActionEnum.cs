/*
 * Actions recorded for a checkout; None is the default value, 0.
 */
namespace Fennotra.Native.BusinessLayer.Models.Enums
{
    public enum CheckOutActionEnum
    {
        None,
        Open,
        Unlock
    }
}
