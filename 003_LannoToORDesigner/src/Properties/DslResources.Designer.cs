namespace LannoTo.ORDesigner.Properties
{
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class DslResources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal DslResources()
        {
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LannoTo.ORDesigner.Properties.DslResources", typeof(DslResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static global::System.Drawing.Bitmap Access
        {
            get
            {
                object obj = ResourceManager.GetObject("Access", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ASASQL
        {
            get
            {
                object obj = ResourceManager.GetObject("ASASQL", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string Assoc_ParticipatingKeysCategory
        {
            get
            {
                return ResourceManager.GetString("Assoc_ParticipatingKeysCategory", resourceCulture);
            }
        }

        internal static string Assoc_ParticipatingKeysDescription
        {
            get
            {
                return ResourceManager.GetString("Assoc_ParticipatingKeysDescription", resourceCulture);
            }
        }

        internal static string Assoc_ParticipatingKeysName
        {
            get
            {
                return ResourceManager.GetString("Assoc_ParticipatingKeysName", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap Association
        {
            get
            {
                object obj = ResourceManager.GetObject("Association", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Background
        {
            get
            {
                object obj = ResourceManager.GetObject("Background", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string cancelButton
        {
            get
            {
                return ResourceManager.GetString("cancelButton", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap CheckBox_Checked
        {
            get
            {
                object obj = ResourceManager.GetObject("CheckBox_Checked", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap CheckBox_Selected
        {
            get
            {
                object obj = ResourceManager.GetObject("CheckBox_Selected", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap CheckBox_UnChecked
        {
            get
            {
                object obj = ResourceManager.GetObject("CheckBox_UnChecked", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string CodeGeneration
        {
            get
            {
                return ResourceManager.GetString("CodeGeneration", resourceCulture);
            }
        }

        internal static string comboBoxParent
        {
            get
            {
                return ResourceManager.GetString("comboBoxParent", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap CursorAdd
        {
            get
            {
                object obj = ResourceManager.GetObject("CursorAdd", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap CursorRemove
        {
            get
            {
                object obj = ResourceManager.GetObject("CursorRemove", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string CustomAttribute
        {
            get
            {
                return ResourceManager.GetString("CustomAttribute", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap DatabaseColumn
        {
            get
            {
                object obj = ResourceManager.GetObject("DatabaseColumn", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap DatabasePkColumn
        {
            get
            {
                object obj = ResourceManager.GetObject("DatabasePkColumn", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap DatabaseTable
        {
            get
            {
                object obj = ResourceManager.GetObject("DatabaseTable", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap DatabaseTables
        {
            get
            {
                object obj = ResourceManager.GetObject("DatabaseTables", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap DatabaseView
        {
            get
            {
                object obj = ResourceManager.GetObject("DatabaseView", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap DatabaseViews
        {
            get
            {
                object obj = ResourceManager.GetObject("DatabaseViews", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap DataClass
        {
            get
            {
                object obj = ResourceManager.GetObject("DataClass", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap DataClass1
        {
            get
            {
                object obj = ResourceManager.GetObject("DataClass1", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap DataContext
        {
            get
            {
                object obj = ResourceManager.GetObject("DataContext", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap DB2
        {
            get
            {
                object obj = ResourceManager.GetObject("DB2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Icon Delete
        {
            get
            {
                object obj = ResourceManager.GetObject("Delete", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static string Drop
        {
            get
            {
                return ResourceManager.GetString("Drop", resourceCulture);
            }
        }

        internal static string EncryptKey
        {
            get
            {
                return ResourceManager.GetString("EncryptKey", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap File
        {
            get
            {
                object obj = ResourceManager.GetObject("File", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Firebird
        {
            get
            {
                object obj = ResourceManager.GetObject("Firebird", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap FK
        {
            get
            {
                object obj = ResourceManager.GetObject("FK", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string Framework
        {
            get
            {
                return ResourceManager.GetString("Framework", resourceCulture);
            }
        }

        internal static string Inherit_BaseClassDiscriminatorValueCategory
        {
            get
            {
                return ResourceManager.GetString("Inherit_BaseClassDiscriminatorValueCategory", resourceCulture);
            }
        }

        internal static string Inherit_BaseClassDiscriminatorValueDescription
        {
            get
            {
                return ResourceManager.GetString("Inherit_BaseClassDiscriminatorValueDescription", resourceCulture);
            }
        }

        internal static string Inherit_BaseClassDiscriminatorValueName
        {
            get
            {
                return ResourceManager.GetString("Inherit_BaseClassDiscriminatorValueName", resourceCulture);
            }
        }

        internal static string labelChild
        {
            get
            {
                return ResourceManager.GetString("labelChild", resourceCulture);
            }
        }

        internal static string labelParent
        {
            get
            {
                return ResourceManager.GetString("labelParent", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap MaxDB
        {
            get
            {
                object obj = ResourceManager.GetObject("MaxDB", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string Member_AccessModifierCategory
        {
            get
            {
                return ResourceManager.GetString("Member_AccessModifierCategory", resourceCulture);
            }
        }

        internal static string Member_AccessModifierDescription
        {
            get
            {
                return ResourceManager.GetString("Member_AccessModifierDescription", resourceCulture);
            }
        }

        internal static string Member_AccessModifierName
        {
            get
            {
                return ResourceManager.GetString("Member_AccessModifierName", resourceCulture);
            }
        }

        internal static string Member_GetterAccessModifierDescription
        {
            get
            {
                return ResourceManager.GetString("Member_GetterAccessModifierDescription", resourceCulture);
            }
        }

        internal static string Member_SetterAccessModifierDescription
        {
            get
            {
                return ResourceManager.GetString("Member_SetterAccessModifierDescription", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap MemberProperty
        {
            get
            {
                object obj = ResourceManager.GetObject("MemberProperty", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string MemberProperty_CtrAttributesCategory
        {
            get
            {
                return ResourceManager.GetString("MemberProperty_CtrAttributesCategory", resourceCulture);
            }
        }

        internal static string MemberProperty_CtrAttributesDescription
        {
            get
            {
                return ResourceManager.GetString("MemberProperty_CtrAttributesDescription", resourceCulture);
            }
        }

        internal static string MemberProperty_CtrAttributesName
        {
            get
            {
                return ResourceManager.GetString("MemberProperty_CtrAttributesName", resourceCulture);
            }
        }

        internal static string MemberProperty_ValidatorCategory
        {
            get
            {
                return ResourceManager.GetString("MemberProperty_ValidatorCategory", resourceCulture);
            }
        }

        internal static string MemberProperty_ValidatorDescription
        {
            get
            {
                return ResourceManager.GetString("MemberProperty_ValidatorDescription", resourceCulture);
            }
        }

        internal static string MemberProperty_ValidatorName
        {
            get
            {
                return ResourceManager.GetString("MemberProperty_ValidatorName", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap MSSQL
        {
            get
            {
                object obj = ResourceManager.GetObject("MSSQL", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string MVCAttribute_Category
        {
            get
            {
                return ResourceManager.GetString("MVCAttribute_Category", resourceCulture);
            }
        }

        internal static string MVCAttribute_Description
        {
            get
            {
                return ResourceManager.GetString("MVCAttribute_Description", resourceCulture);
            }
        }

        internal static string MVCAttribute_DisplayName
        {
            get
            {
                return ResourceManager.GetString("MVCAttribute_DisplayName", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap MySql
        {
            get
            {
                object obj = ResourceManager.GetObject("MySql", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string okButton
        {
            get
            {
                return ResourceManager.GetString("okButton", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap Oracle
        {
            get
            {
                object obj = ResourceManager.GetObject("Oracle", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap PK
        {
            get
            {
                object obj = ResourceManager.GetObject("PK", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap PkProperty
        {
            get
            {
                object obj = ResourceManager.GetObject("PkProperty", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap PostgreSQL
        {
            get
            {
                object obj = ResourceManager.GetObject("PostgreSQL", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Property
        {
            get
            {
                object obj = ResourceManager.GetObject("Property", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string PropertyCategory_HibernateConfig
        {
            get
            {
                return ResourceManager.GetString("PropertyCategory_HibernateConfig", resourceCulture);
            }
        }

        internal static string PropertyCategory_HibernateMapping
        {
            get
            {
                return ResourceManager.GetString("PropertyCategory_HibernateMapping", resourceCulture);
            }
        }

        internal static string RegisterKey
        {
            get
            {
                return ResourceManager.GetString("RegisterKey", resourceCulture);
            }
        }

        internal static string RM_DeleteCategory
        {
            get
            {
                return ResourceManager.GetString("RM_DeleteCategory", resourceCulture);
            }
        }

        internal static string RM_DeleteDescription
        {
            get
            {
                return ResourceManager.GetString("RM_DeleteDescription", resourceCulture);
            }
        }

        internal static string RM_DeleteName
        {
            get
            {
                return ResourceManager.GetString("RM_DeleteName", resourceCulture);
            }
        }

        internal static string RM_InsertCategory
        {
            get
            {
                return ResourceManager.GetString("RM_InsertCategory", resourceCulture);
            }
        }

        internal static string RM_InsertDescription
        {
            get
            {
                return ResourceManager.GetString("RM_InsertDescription", resourceCulture);
            }
        }

        internal static string RM_InsertName
        {
            get
            {
                return ResourceManager.GetString("RM_InsertName", resourceCulture);
            }
        }

        internal static string RM_ReturnTypeDescription
        {
            get
            {
                return ResourceManager.GetString("RM_ReturnTypeDescription", resourceCulture);
            }
        }

        internal static string RM_ReturnTypeName
        {
            get
            {
                return ResourceManager.GetString("RM_ReturnTypeName", resourceCulture);
            }
        }

        internal static string RM_UpdateCategory
        {
            get
            {
                return ResourceManager.GetString("RM_UpdateCategory", resourceCulture);
            }
        }

        internal static string RM_UpdateDescription
        {
            get
            {
                return ResourceManager.GetString("RM_UpdateDescription", resourceCulture);
            }
        }

        internal static string RM_UpdateName
        {
            get
            {
                return ResourceManager.GetString("RM_UpdateName", resourceCulture);
            }
        }

        internal static global::System.Drawing.Icon SortDown
        {
            get
            {
                object obj = ResourceManager.GetObject("SortDown", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.Drawing.Icon SortUp
        {
            get
            {
                object obj = ResourceManager.GetObject("SortUp", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap SQLite
        {
            get
            {
                object obj = ResourceManager.GetObject("SQLite", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Text
        {
            get
            {
                object obj = ResourceManager.GetObject("Text", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string Update
        {
            get
            {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }

        internal static string UpdateDatabaseFormModel
        {
            get
            {
                return ResourceManager.GetString("UpdateDatabaseFormModel", resourceCulture);
            }
        }

        internal static string UpdateModelFromDatabase
        {
            get
            {
                return ResourceManager.GetString("UpdateModelFromDatabase", resourceCulture);
            }
        }

        internal static string ValidateCodeFail
        {
            get
            {
                return ResourceManager.GetString("ValidateCodeFail", resourceCulture);
            }
        }

        internal static string ValidateCodeSuccess
        {
            get
            {
                return ResourceManager.GetString("ValidateCodeSuccess", resourceCulture);
            }
        }

        internal static string VersionInfo
        {
            get
            {
                return ResourceManager.GetString("VersionInfo", resourceCulture);
            }
        }
    }
}
