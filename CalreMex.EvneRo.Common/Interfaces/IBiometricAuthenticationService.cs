/*
 * Reports biometric support and its type, and saves, reads or deletes a stored password.
 */
namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IBiometricAuthenticationService
    {
        bool IsSupported { get; }
        BiometryAuthenticationType BiometryType { get; }

        bool SavePassword(string value);
        string GetPassword();
        bool DeletePassword();
    }
}
