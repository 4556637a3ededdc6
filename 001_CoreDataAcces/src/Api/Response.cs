namespace CoreDataAcces.Api
{
    /// <summary>
    /// Resultado de una llamada de ApiService: Result lleva el objeto leído cuando IsSuccess.
    /// </summary>
    public class Response
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public object Result { get; set; }
    }
}
