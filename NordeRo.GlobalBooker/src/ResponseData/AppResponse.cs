namespace NordeRo.GlobalBooker.ResponseData
{
    /// <summary>
    /// The envelope of every web API reply: {"Header":{...},"Data":...}.
    /// </summary>
    public class AppResponse<T>
    {
        public ResponseHeader Header { get; set; }
        public T Data { get; set; }
    }
}
