// Stand-in for Visual Studio itself: the help service (IHelpService) that designers give the
// context of their selection to; F1 shows the keyword asked for in the output window.
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace VsHost
{
    public class HelpService : IHelpService
    {
        private readonly VsShell shell;
        private readonly List<KeyValuePair<string, string>> attributes = new List<KeyValuePair<string, string>>();

        public HelpService(VsShell shell)
        {
            this.shell = shell;
        }

        /// <summary>The context attributes (name, value) given so far.</summary>
        public IList<KeyValuePair<string, string>> Attributes
        {
            get { return attributes; }
        }

        public void AddContextAttribute(string name, string value, HelpKeywordType keywordType)
        {
            attributes.Add(new KeyValuePair<string, string>(name, value));
        }

        public void RemoveContextAttribute(string name, string value)
        {
            attributes.Remove(new KeyValuePair<string, string>(name, value));
        }

        public void ClearContextAttributes()
        {
            attributes.Clear();
        }

        public IHelpService CreateLocalContext(HelpContextType contextType)
        {
            return new HelpService(shell);
        }

        public void RemoveLocalContext(IHelpService localContext)
        {
        }

        public void ShowHelpFromKeyword(string helpKeyword)
        {
            shell.WriteLine("Help: " + helpKeyword);
        }

        public void ShowHelpFromUrl(string helpUrl)
        {
            shell.WriteLine("Help: " + helpUrl);
        }
    }
}
