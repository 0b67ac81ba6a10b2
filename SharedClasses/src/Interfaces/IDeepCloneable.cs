namespace SharedClasses.Interfaces
{
    public interface IDeepCloneable<T>
    {
    }
}
