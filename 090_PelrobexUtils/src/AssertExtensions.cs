using System;
using System.Reflection;

namespace Pelrobex.Utils
{
    /// <summary>
    /// Collection of extension for unit test assertions
    /// </summary>
    public static class AssertExtensions
    {
        #region Error Message Constants

        private const string EXCEPTION_TRACE_EX_PROP_MISMATCH_FMT = "Exception Property [{0}] - Value [{1}] does not match Expected [{2}].";
        private const string EXPECTED_EX_NOT_THROWN_1 = "An exception [{0}] was thrown, but exception of type [{1}] was expected.";
        private const string EXPECTED_EX_NOT_THROWN_2 = "An exception [{0}] was not thrown.";
        private const string INVALID_EXCEPTION_PROPERTY = "Exception property [{0}] is invalid.";
        #endregion

        /// <summary>
        /// Assert that a function throws exception with specified name.
        /// </summary>
        /// <param name="expectedExceptionName">The expected exception name.</param>
        /// <param name="func">The function that should throw the exception.</param>
        public static void ThrowsByExceptionName(string expectedExceptionName, Action func)
        {
            var expectedExceptionThrown = false;

            try
            {
                func();
            }
            catch (Exception ex)
            {
                // Matches on the exact full type name, so a derived exception type does not
                // satisfy the assertion.
                if (ex.GetType().FullName == expectedExceptionName)
                {
                    return;
                }

                // Any other exception type fails the assertion immediately, naming both the thrown
                // and expected types.
                ThrowAssertFailedException(string.Format(EXPECTED_EX_NOT_THROWN_1
                                                            , ex.GetType().FullName
                                                            , expectedExceptionName));
            }

            // Reached only when func returned without throwing, because every catch path either
            // returns or throws.
            if (!expectedExceptionThrown)
            {
                ThrowAssertFailedException(string.Format(EXPECTED_EX_NOT_THROWN_2, expectedExceptionName));
            }
        }

        /// <summary>
        /// Assert that a function throws exception of specified type.
        /// </summary>
        /// <typeparam name="T">Exception type.</typeparam>
        /// <param name="func">The function that should throw the exception.</param>
        public static void Throws<T>(Action func) where T : Exception
        {
            var expectedExceptionThrown = false;

            try
            {
                func();
            }
            catch (Exception ex)
            {
                // Exact type-name match; a subclass of T counts as not thrown, and any other
                // exception is swallowed and reported as not thrown.
                if (ex.GetType().FullName == typeof (T).FullName)
                {
                    expectedExceptionThrown = true;
                }
            }

            if (!expectedExceptionThrown)
            {
                ThrowAssertFailedException(string.Format(EXPECTED_EX_NOT_THROWN_2, typeof (T)));
            }
        }



        /// <summary>
        /// Assert that a function throws exception of specified type.
        /// </summary>
        /// <typeparam name="T">Exception type.</typeparam>
        /// <param name="func">The function that should throw the exception.</param>
        public static void Throws<T>(Action func, string message) where T : Exception
        {
            var expectedExceptionThrown = false;

            try
            {
                func();
            }
            catch (Exception ex)
            {
                if (ex.GetType().FullName == typeof (T).FullName)
                {
                    return;
                }

                ThrowAssertFailedException(string.Format(EXPECTED_EX_NOT_THROWN_1
                                                          , ex.GetType().FullName
                                                          , typeof (T)));
            }

            if (!expectedExceptionThrown)
            {
                ThrowAssertFailedException(string.Format(EXPECTED_EX_NOT_THROWN_2, typeof (T)));
            }
            // The framework's Assert.IsTrue is reached through reflection so this library needs no
            // compile-time test-framework reference; the assembly must be loadable at run time.
            var ass = Assembly.Load("Microsoft.VisualStudio.QualityTools.UnitTestFramework");
            var typeAssert = ass.GetType("Microsoft.VisualStudio.TestTools.UnitTesting.Assert");
            typeAssert.InvokeMember("IsTrue", BindingFlags.InvokeMethod, Type.DefaultBinder, "", new object[]{true, message});
        }

        /// <summary>
        /// Assert that a function throws exception of specified type.
        /// </summary>
        /// <typeparam name="T">Exception type.</typeparam>
        /// <param name="func">The function that should throw the exception.</param>
        /// <param name="exceptionProperties">Exception properties that need to be asserted.</param>
        /// <param name="exceptionValues">Values in <param name="exceptionValues" />.</param>
        public static void Throws<T>(Action func, string[] exceptionProperties, object[] exceptionValues) where T : Exception
        {
            var expectedExceptionThrown = false;

            try
            {
                func();
            }
            catch (Exception ex)
            {
                // Property checks run only on an exact type match; exceptionValues must be at
                // least as long as exceptionProperties and index-aligned with it.
                if (ex.GetType().FullName == typeof (T).FullName)
                {
                    expectedExceptionThrown = true;
                    if (exceptionProperties != null)
                    {
                        for (var index = 0; index < exceptionProperties.Length; index++)
                        {
                            var property = exceptionProperties[index];
                            var propInfo = ex.GetType().GetProperty(property);
                            if (propInfo == null)
                            {
                                // An unknown property name is treated as a test-setup error, not
                                // an assertion failure.
                                throw new ArgumentException(string.Format(INVALID_EXCEPTION_PROPERTY, property));
                            }

                            var val = propInfo.GetValue(ex, null);
                            // Compares string forms, so 5 and "5" are equal; a null property value
                            // matches only a null expected value.
                            if ((val == null ? null : val.ToString()) != (exceptionValues[index] == null ? null : exceptionValues[index].ToString()))
                            {
                                ThrowAssertFailedException(string.Format(EXCEPTION_TRACE_EX_PROP_MISMATCH_FMT
                                                                           , property
                                                                           , val
                                                                           , exceptionValues[index]));
                            }
                        }
                    }
                }
            }

            if (!expectedExceptionThrown)
            {
                ThrowAssertFailedException(string.Format(EXPECTED_EX_NOT_THROWN_2, typeof (T)));
            }
        }

        /// <summary>
        /// Assert that a function throws exception of specified type.
        /// </summary>
        /// <typeparam name="T">Exception type.</typeparam>
        /// <param name="func">The function that should throw the exception.</param>
        /// <param name="anExpectedMessage">The message that the exception must contain.</param>
        public static void ThrowsMessageApproximately<T>(Action func, string anExpectedMessage) where T : Exception
        {
            var expectedExceptionThrown = false;

            try
            {
                func();
            }
            catch (Exception ex)
            {
                // Both the exact type and a substring match on the message are required; the match
                // is case-sensitive.
                if (ex.GetType().FullName == typeof (T).FullName && ex.Message.Contains(anExpectedMessage))
                {
                    expectedExceptionThrown = true;
                }
            }

            if (!expectedExceptionThrown)
            {
                ThrowAssertFailedException(string.Format("", typeof (T)));
            }
        }

        /// <summary>
        /// Assertion where expected and actual strings are compared with some degree of tolerance. Tolerance is a measure of the number of character differences between two strings. If the number of characters that do not match between the two strings are exceeded, test fails
        /// </summary>
        /// <param name="expected">Expected string</param>
        /// <param name="actual">Actual string to compare</param>
        /// <param name="tolerance">Whole number representing tolerance threshold</param>
        /// <param name="caseSensitive">Is the comparison case sensitive</param>
        /// <param name="message">Assertion message to dispaly on failure</param>
        public static void AreApproximatelyEqual(string expected, string actual, int tolerance, bool caseSensitive, string message)
        {
            // Counts positional mismatches only. Example: "abcd" and "abxd" give 1, passing with
            // tolerance 1; strings of different lengths always fail regardless of tolerance.
            var failedCharCnt = 0;
            if (!caseSensitive)
            {
                // ToLower uses the current culture, and null inputs throw here or at the Length
                // check.
                expected = expected.ToLower();
                actual = actual.ToLower();
            }

            if (expected.Length == actual.Length)
            {
                for (var i = 0; i < expected.Length; i++)
                {
                    if (!expected[i].Equals(actual[i])) failedCharCnt++;
                }
                if (failedCharCnt <= tolerance) 
                    return;
            }
            ThrowAssertFailedException(string.Format("AssertExtensions.AreApproximatelyEqual failed. Expected:{0}. Actual:{1}. {2}",
                expected, actual, message));
        }

        private static void ThrowAssertFailedException(string message)
        {
            // Creates the test framework's AssertFailedException by reflection so the runner
            // reports a failure rather than an error; the assembly must be present at run time.
            var ass = Assembly.Load("Microsoft.VisualStudio.TestPlatform.TestFramework");
            throw (Exception)ass.CreateInstance("Microsoft.VisualStudio.TestTools.UnitTesting.AssertFailedException", false, BindingFlags.CreateInstance, null, new object[]{message}, null, null);
        }
    }
}
