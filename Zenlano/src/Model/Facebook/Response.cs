/*
 * Result is typed object, so callers must cast it before use.
 */
namespace Zenlano.Model.Facebook
{
    public class Response
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public object Result { get; set; }
    }
}
