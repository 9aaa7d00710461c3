namespace QuabeNix
{
    using System;
    using System.Collections.Generic;

    public static class ExceptionExtensions
    {
        /// <summary>
        /// The messages of the exception and its inner exceptions, one a line.
        /// </summary>
        [NotNull]
        public static string GetAllMessages([NotNull] this Exception exception)
        {
            var messages = new List<string>();
            for (var ex = exception; ex != null; ex = ex.InnerException)
            {
                messages.Add(ex.Message);
            }

            return messages.JoinLines();
        }

        /// <summary>
        /// The exception's type, message and stack trace, followed by those of its inner exceptions.
        /// </summary>
        [NotNull]
        public static string GetFullStackTrace([NotNull] this Exception exception)
        {
            return exception.ToString();
        }
    }
}
