namespace LannoTo.ORDesigner.UI
{
  internal class ValidatorTypeEditor : System.Drawing.Design.UITypeEditor
  {
    public ValidatorTypeEditor()
    {
    }
  }
}
