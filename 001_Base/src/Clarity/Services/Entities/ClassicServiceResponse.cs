namespace Clarity.Services.Entities
{
    /// <summary>
    /// What a service gives back: its status, its result on success and a message on failure.
    /// </summary>
    public class ClassicServiceResponse<T>
    {
        public ClassicServiceResponse(ClassicResponseStatuses status, string errorMessage = null)
        {
            Status = status;
            ErrorMessage = errorMessage;
        }

        public ClassicResponseStatuses Status { get; }

        public T Result { get; set; }

        public string ErrorMessage { get; set; }
    }
}
