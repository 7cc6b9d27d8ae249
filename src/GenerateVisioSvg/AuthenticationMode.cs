namespace GenerateVisioSvg
{
    /// <summary>
    /// The order follows the items of the cbAuthentication combo.
    /// </summary>
    public enum AuthenticationMode
    {
        Default,
        SharePointOnline,
        Anonymous,
        Forms,
        Claims
    }
}
