using Fennotra.Native.BusinessLayer.Models.Enums;
using System.Collections.Generic;

namespace Fennotra.Native.BusinessLayer.Models
{
    /// <summary>
    /// What the web page asks the app to do, with the action's data by name.
    /// </summary>
    public class Command
    {
        public CommandAction Action { get; set; }

        public Dictionary<string, string> Data { get; set; }
    }
}
