namespace SharedClasses.ServerCommunication
{
    /// <summary>
    /// Sends a request to the root server under BaseUrl and returns its answer, or null when the
    /// call fails.
    /// </summary>
    public interface IServerCommunicator
    {
        string BaseUrl { get; set; }

        T ExecuteGet<T>(ServiceStack.IReturn<T> request);

        T ExecutePost<T>(ServiceStack.IReturn<T> request);

        T ExecutePut<T>(ServiceStack.IReturn<T> request);
    }
}
