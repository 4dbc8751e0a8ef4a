/*
 * Pairs a DSL property name with its value, both strings. It inherits Pair's value equality and
 * hash, so two instances with the same name and value compare equal.
 */
namespace LannoTo.ORDesigner.Common
{
    internal class DSLProperty : Pair<string, string>
    {
        #region Constructors (1)

        internal DSLProperty(string propertyName, string propertyValue)
            : base(propertyName, propertyValue)
        {
        }

        #endregion Constructors

        #region Properties (2)

        // Internal Properties (2) 

        internal string Name
        {
            get { return this.First; }
        }

        internal string Value
        {
            get { return this.Second; }
        }

        #endregion Properties


    }

}
