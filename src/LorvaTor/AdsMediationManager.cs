namespace LorvaTor
{
    /// <summary>
    /// The ads mediation manager that Managers' Global.Ads holds.
    /// </summary>
    public class AdsMediationManager : AdsMediationManagerBase
    {
    }
}
