using UnityEngine;
using BelmeDor;

namespace BelmeDor
{
    /// <summary>
    /// Quit dialog. Its buttons are wired to ClickFunctions.
    /// </summary>
    public class QuitPanel : Panel
    {
    }
}
