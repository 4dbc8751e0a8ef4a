/*
 * A DialogBase whose parameterless constructor uses the Services service provider, while the other
 * accepts any provider.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling.Shell;
namespace LannoTo.ORDesigner.UI
{
    internal class MyDialogBase : DialogBase{

        public MyDialogBase()
            : base(Services.ServiceProvider){
        }

        public MyDialogBase(IServiceProvider serviceProvider)
            : base(serviceProvider){

        }
    }
}
