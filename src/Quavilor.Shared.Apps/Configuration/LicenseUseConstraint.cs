namespace Quavilor.Shared.Apps.Configuration
{
    /// <summary>
    /// Forces using license number / customer number
    /// </summary>
    public enum LicenseUseConstraint
    {
        /// <summary>
        /// Onwer is 0, so an unset field holds it. The DTOs override that with ParentOrOwner.
        /// </summary>
        Onwer,
        /// <summary>
        /// MUST HAVE parent number because may belong to some parent
        /// </summary>
        ParentOrOwner,
        Any
    }
}
