/*
 * Message contract with success, error and confirm calls, each taking a title and a text value.
 */
namespace Zenlano.Interfaces
{
    public interface IMessage
    {
        void Success(string title, string value);
        void Error(string title, string value);
        void Confirm(string title, string value);
    }
}
