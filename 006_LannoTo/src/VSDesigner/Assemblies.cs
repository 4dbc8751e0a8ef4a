/*
 * Caches the Visual Studio designer and data assemblies in static fields, so each is normally
 * resolved only on its first access. VSDesigner comes from a type compiled against that assembly,
 * and any failure is logged before being rethrown. DataPackage and DataHost are loaded by their
 * full strong names.
 */
using System;
using System.Reflection;
namespace LannoTo.VSDesigner
{
	internal class Assemblies
	{
		private static Assembly _ORDesignerDsl;

		private static Assembly _ORDesignerDslPackage;

		private static Assembly _VSDesigner;

		private static Assembly _DataPackage;

		private static Assembly _DataHost;

		public static Assembly VSDesigner
		{
			get
			{
				try
				{
					if (_VSDesigner == null)
					{
						// Taking the assembly from a referenced type binds it when the program is
						// built, rather than by a name string at run time.
						_VSDesigner = typeof(Microsoft.VSDesigner.DesignerUtil).Assembly;
					}
					if (_VSDesigner == null)
					{
						throw new Exception("Load Assembly \"Microsoft.VSDesigner, Version=10.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a\" Fail");
					}
				}
				catch (Exception er)
				{
					// The error is logged here and then rethrown unchanged, so callers still see
					// the failure.
					LannoTo.ORDesigner.DiagramUtils.LogError(er);
					throw;
				}
				return _VSDesigner;
			}
		}

		public static Assembly DataPackage
		{
			get
			{
				if (_DataPackage == null)
				{
					// Assembly.Load throws when the assembly cannot be found, so nothing is cached
					// and the next access tries the load again.
					_DataPackage = Assembly.Load("Microsoft.VisualStudio.Data.Package, Version=10.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
				}
				return _DataPackage;
			}
		}

		public static Assembly DataHost
		{
			get
			{
				if (_DataHost == null)
				{
					_DataHost = Assembly.Load("Microsoft.VisualStudio.Data.Host, Version=10.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
				}
				return _DataHost;
			}
		}
	}
}
