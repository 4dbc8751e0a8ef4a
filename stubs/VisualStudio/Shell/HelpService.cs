// Stand-in for the managed package framework's help service of a window pane (System.ComponentModel.Design.IHelpService
// as Microsoft.VisualStudio.Shell serves it): the F1 keywords of what is selected in the pane. No help viewer is here,
// so a request to show help finds nothing to open.
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace Microsoft.VisualStudio.Shell
{
    internal class HelpService : IHelpService
    {
        private readonly List<KeyValuePair<string, string>> attributes = new List<KeyValuePair<string, string>>();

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
            return new HelpService();
        }

        public void RemoveLocalContext(IHelpService localContext)
        {
        }

        public void ShowHelpFromKeyword(string helpKeyword)
        {
        }

        public void ShowHelpFromUrl(string helpUrl)
        {
        }
    }
}
