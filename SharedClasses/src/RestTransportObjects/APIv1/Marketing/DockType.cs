namespace SharedClasses.RestTransportObjects.APIv1.Marketing
{
    public enum DockType
    {
        None
    }
}
