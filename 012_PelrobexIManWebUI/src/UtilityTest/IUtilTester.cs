namespace Pelrobex.IManWebUI.UtilityTest
{
    #region IUtilTester
    /// <summary>
    /// Interface to enforce consistency between .net iMan tester interfaces
    /// </summary>
    public interface IUtilTester
    {
        void InitaliseWrapper(object testParameters);
        /// <summary>
        /// Returns true when the test succeeds.
        /// </summary>
        bool Test();
    }
    #endregion
}
