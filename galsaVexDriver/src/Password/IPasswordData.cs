/*
 * Carries a password string together with its StatePassword status.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.Password
{
    public interface IPasswordData
    {
        string Password { get; set; }
        StatePassword Status { get; set; }
    }
}
