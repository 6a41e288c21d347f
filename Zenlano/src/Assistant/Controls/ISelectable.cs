/*
 * Contract for items that expose a settable selection flag and a settable ICommand.
 */
using System.Windows.Input;

namespace Zenlano.Assistant.Controls
{
    public interface ISelectable
    {
        bool IsSelected { get; set; }
        ICommand SelectCommand { get; set; }
    }
}
