// Stand-in for the maker's Cyteren.Validate library, which NuGet does not serve.
using System;

namespace Cyteren.Validate {
    /// <summary>
    /// An argument that failed validation; ParamName names the argument.
    /// </summary>
    public class ValidationException : ArgumentException {

        public ValidationException(string message, string paramName) : base(message, paramName) {
        }
    }

    public static class Validate {

        public static void NotNull(object value, string name = null) {
            if (value == null) {
                throw new ValidationException("The value must not be null.", name);
            }
        }

        public static void NotEmpty(string value, string name) {
            if (string.IsNullOrEmpty(value)) {
                throw new ValidationException("The value must be neither null nor empty.", name);
            }
        }
    }
}
