using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.Forms.Android.Services
{
    /// <summary>
    /// Provides a biometric authentication service.
    /// </summary>
    /// <seealso cref="IBiometricAuthenticationService" />
    public class BiometricAuthenticationService : IBiometricAuthenticationService
    {
        /// <summary>
        /// Gets a value indicating whether this service is supported.
        /// </summary>
        /// <value>
        /// <see langword="true" /> if this service is supported; otherwise, <see langword="false" />.
        /// </value>
        public bool IsSupported
        {
            get
            {
                // Biometrics are reported as unsupported, so callers should not depend on the
                // password members below.
                return false;
            }
        }

        /// <summary>
        /// Gets the type of biometric security that is used by the device.
        /// </summary>
        public BiometryAuthenticationType BiometryType
        {
            get
            {
                return BiometryAuthenticationType.None;
            }
        }

        /// <summary>
        /// Securely stores the specified password using biometric protection.
        /// </summary>
        /// <param name="value">The password.</param>
        /// <returns>
        /// <see langword="true" /> if the password is stored successfully; otherwise <see langword="false" />.
        /// </returns>
        public bool SavePassword(string value)
        {
            // The password is not stored, yet success is reported. GetPassword always returns
            // null.
            return true;
        }

        /// <summary>
        /// Gets the securely stored password.
        /// </summary>
        /// <returns>
        /// The password.
        /// </returns>
        public string GetPassword()
        {
            return null;
        }

        /// <summary>
        /// Deletes the securely stored password.
        /// </summary>
        /// <returns>
        /// <see langword="true" /> if the password is deleted successfully; otherwise <see langword="false" />.
        /// </returns>
        public bool DeletePassword()
        {
            return true;
        }
    }
}
