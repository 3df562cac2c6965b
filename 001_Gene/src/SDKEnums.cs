namespace Gene
{
    // The field types of SDKSet; no code reads their values, so none are declared.
    public enum EVersionZone { }
    public enum ELanguage { }
    public enum EOrientation { }
}
