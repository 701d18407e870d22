using System;
using System.Linq;
using System.Reflection;

namespace CalreMex.EvneRo.Common.Extensions
{
    /// <summary>
    /// Provides extension methods for <see cref="Assembly"/>.
    /// </summary>
    public static class AssemblyExtensions
    {
        public const string AppStoreConfigurationName = "AppStore";
        public const string DebugConfigurationName = "Debug";
        /// <summary>
        /// Marks the semicolon-separated segment of the informational version that carries the
        /// build date; its length is what gets cut off.
        /// </summary>
        private const string BuildDatePrefix = "Date:";

        /// <summary>
        /// Gets a <see cref="string"/> that represents the value of the <see cref="AssemblyConfigurationAttribute"/> for the source assembly.
        /// </summary>
        /// <param name="assembly">The source assembly.</param>
        /// <returns>The configuration or <c>null</c> if it does not exist.</returns>
        public static string GetConfiguration(this Assembly assembly) => assembly.GetCustomAttribute<AssemblyConfigurationAttribute>()?.Configuration;

        /// <summary>
        /// Gets a <see cref="string"/> that represents the value of the <see cref="AssemblyCopyrightAttribute"/> for the source assembly.
        /// </summary>
        /// <param name="assembly">The source assembly.</param>
        /// <returns>The copyright or <c>null</c> if it does not exist.</returns>
        public static string GetCopyright(this Assembly assembly) => assembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright;

        /// <summary>
        /// Gets a <see cref="string"/> that represents the value of the <see cref="AssemblyDescriptionAttribute"/> for the source assembly.
        /// </summary>
        /// <param name="assembly">The source assembly.</param>
        /// <returns>The description or <c>null</c> if it does not exist.</returns>
        public static string GetDescription(this Assembly assembly) => assembly.GetCustomAttribute<AssemblyDescriptionAttribute>()?.Description;
        
        /// <summary>
        /// Gets a <see cref="string"/> that represents the codebase version of the source assembly.
        /// </summary>
        /// <param name="assembly">The source assembly.</param>
        /// <returns>The string representation of the codebase version or <c>null</c> if the source assembly is <c>null</c>.</returns>
        public static string GetCodeBaseVersion(this Assembly assembly) => assembly == null ? null : new AssemblyName(assembly.FullName).Version?.ToString();

        /// <summary>
        /// Gets a <see cref="string"/> that represents the 'version' build number.
        /// This consists of a multi-part identifier containing up to four parts in '[major].[minor].[patch]-[prerelease]+[build]' format.
        /// If elements of the version are unused then they are suppressed from output.
        /// </summary>
        /// <param name="assembly">The source assembly.</param>
        /// <returns>The string representation of the build version or <c>null</c> if the information version does not exist.</returns>
        public static string GetBuildVersion(this Assembly assembly)
        {
            // A null assembly throws here, unlike GetCodeBaseVersion, and a missing attribute
            // gives null.
            var informationalVersion = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
            // Takes the text before the first semicolon, so "1.2.3;Date: 2024" yields "1.2.3";
            // with no semicolon the whole string is returned.
            return informationalVersion?.Split(';').FirstOrDefault();
        }

        /// <summary>
        /// Gets a <see cref="string"/> that represents the build date reference.
        /// It will represent the date time of the build.
        /// </summary>
        /// <param name="assembly">The source assembly.</param>
        /// <returns>The string representation of the build date or <c>null</c> if the information version does not exist.</returns>
        public static string GetBuildDate(this Assembly assembly)
        {
            // A null assembly throws here, and a missing attribute gives null.
            var informationalVersion = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
            // Returns the trimmed text after "Date:" from the first segment that starts with it,
            // so "1.2.3;Date: 2024" yields "2024"; the match is case-sensitive and a segment with
            // a space before "Date:" is not found, giving null.
            return informationalVersion?.Split(';').Where(l => l.StartsWith(BuildDatePrefix)).Select(l => l.Substring(BuildDatePrefix.Length).Trim()).FirstOrDefault();
        }
    }
}
