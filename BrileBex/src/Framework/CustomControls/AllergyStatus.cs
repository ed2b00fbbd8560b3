namespace Cylavia.CC.EMF.Framework.CustomControls
{
    /// <summary>
    /// The patient's allergy status as the banner shows it.
    /// </summary>
    public enum AllergyStatus
    {
        Unassessed,
        Present,
        Unknown,
        NoKnownAllergies,
    }
}
