/*
 * Makes a property grid show a collection-valued property as fixed text and list only its
 * browsable sub-properties. ConvertTo returns the UIStrings.Collection text when it is given a
 * context with an instance, and otherwise defers to TypeConverter. ToDescriptiveString separately
 * turns an association's foreign key lists into readable column pairs.
 */
using System;
using System.ComponentModel;
using LannoTo.ORDesigner.Common;
using LannoTo.ORDesigner.Properties;

namespace LannoTo.ORDesigner.UI
{
  internal class CustomAttributesTypeConverter : TypeConverter
  {
    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
      return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
    }

    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == typeof(string))
      {
        // A null context or instance gives null here, so base conversion produces the string
        // instead.
        string descriptiveName = CreateDescriptiveName(context);
        if (descriptiveName != null)
        {
          return descriptiveName;
        }
      }
      return base.ConvertTo(context, culture, value, destinationType);
    }

    /// <summary>
    /// Pairs FKSource and FKTarget entries by position, e.g. "A,B" and "X,Y" give "P.A -&gt; C.X,
    /// P.B -&gt; C.Y". Pairs where either side is blank after trimming are skipped, and so are
    /// entries beyond the shorter list.
    /// </summary>
    internal static string ToDescriptiveString(Association assoc)
    {
      string txt = "";
      var lt = assoc.FKTarget.Split(new char[] { ',' });
      // Split does not trim, so a source list "A, B" keeps the space and shows as "P. B".
      var lr = assoc.FKSource.Split(new char[] { ',' });
      for (int i = 0; i < lr.Length && i < lt.Length; i++)
      {
        if (StringUtil.NotEmptyAfterTrim(lr[i]) && StringUtil.NotEmptyAfterTrim(lt[i]))
          txt += assoc.Parent.Name + "." + lr[i] + " -> " + assoc.Child.Name + "." + lt[i] + ", ";
      }
      // Drops the trailing ", " left by the last pair; if no pair is valid, an empty string is
      // returned.
      if (txt.Length > 0)
        txt = txt.Substring(0, txt.Length - 2);
      return txt;
    }

    public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
    {
      PropertyDescriptorCollection pdc = base.GetProperties(context, value, attributes);
      PropertyDescriptorCollection filteredProps = new PropertyDescriptorCollection(null);
      foreach (PropertyDescriptor p in pdc)
      {
        // Properties marked not browsable are removed, and the rest keep their order.
        if (p.IsBrowsable)
          filteredProps.Add(p);
      }
      return filteredProps;
    }

    private static string CreateDescriptiveName(ITypeDescriptorContext context)
    {
      if ((context == null) || (context.Instance == null))
      {
        return null;
      }
      return UIStrings.Collection;
    }

  }
}
