using System.Text;

namespace LannoTo.CodeGenerator.Utility
{
    /// <summary>
    /// Names for generated members: plural forms for collections, and names built from
    /// database names.
    /// </summary>
    public static class Naming
    {
        /// <summary>
        /// English plural: "Category" gives "Categories", "Box" "Boxes", "Order" "Orders".
        /// </summary>
        public static string MakePluralName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return name;
            }
            string lower = name.ToLowerInvariant();
            if (lower.EndsWith("s") || lower.EndsWith("x") || lower.EndsWith("z") || lower.EndsWith("ch") || lower.EndsWith("sh"))
            {
                return name + "es";
            }
            if (lower.Length > 1 && lower.EndsWith("y") && "aeiou".IndexOf(lower[lower.Length - 2]) < 0)
            {
                return name.Substring(0, name.Length - 1) + "ies";
            }
            return name + "s";
        }

        /// <summary>
        /// English singular, the reverse of MakePluralName: "Categories" gives "Category", "Boxes" "Box", "Orders" "Order".
        /// </summary>
        public static string MakeSingularName(this string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return name;
            }
            string lower = name.ToLowerInvariant();
            if (lower.Length > 3 && lower.EndsWith("ies"))
            {
                return name.Substring(0, name.Length - 3) + "y";
            }
            if (lower.EndsWith("ses") || lower.EndsWith("xes") || lower.EndsWith("zes") || lower.EndsWith("ches") || lower.EndsWith("shes"))
            {
                return name.Substring(0, name.Length - 2);
            }
            if (lower.Length > 1 && lower.EndsWith("s") && !lower.EndsWith("ss"))
            {
                return name.Substring(0, name.Length - 1);
            }
            return name;
        }

        /// <summary>
        /// Joins the words of a database name, each starting upper-case: "order_id" and
        /// "ORDER ID" give "OrderId"; a word in mixed case keeps its case ("CustomerID").
        /// </summary>
        public static string MakeCamelName(this string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return name;
            }
            StringBuilder sb = new StringBuilder(name.Length);
            foreach (string word in name.Split(new[] { '_', ' ', '-' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                string w = word.ToUpperInvariant() == word ? word.ToLowerInvariant() : word;
                sb.Append(char.ToUpperInvariant(w[0])).Append(w, 1, w.Length - 1);
            }
            return sb.Length > 0 ? sb.ToString() : name;
        }
    }
}
