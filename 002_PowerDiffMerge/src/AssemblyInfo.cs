using System;
using System.Linq;
using System.Reflection;

namespace PowerDiffMerge {
  namespace Properties {
    /// <summary>
    /// Provides an alternate way to access common assembly information such as version.
    /// Use the properties of this class alongside the AssemblyInfo class file.
    /// </summary>
    public sealed class AssemblyInfoProperties {
      private static string assemblyProduct_a;
      private static string assemblyVersion_a;
      private static string assemblyCompany_a;
      private static string assemblyCompanyAddress_a;
      private static string assemblyCompanyWebaddress_a;
      private static string assemblyProductPhone_a;
      private static string assemblyProductSupport_a;

      /// <summary>
      /// Get product title (title displayed for the product
      /// </summary>
      public static string AssemblyProduct
      {
         get 
         {
            if (assemblyProduct_a == null)
               assemblyProduct_a = getAttributeValueAsString<AssemblyProductAttribute>((a) => a.Product) ?? string.Empty;
            return (assemblyProduct_a);
         }
      }

      /// <summary>
      /// Get assembly version
      /// </summary>
      public static string AssemblyVersion
      {
         get
         {
             if (assemblyVersion_a != null) return assemblyVersion_a;

             Version v = typeof(AssemblyInfoProperties).Assembly.GetName().Version;

             // Omit trailing zero build and revision numbers
             assemblyVersion_a = v.Revision == 0
                 ? v.Build == 0
                     ? v.ToString(2)
                     : v.ToString(3)
                 : v.ToString(4);

             return assemblyVersion_a;
         }
      }

      /// <summary>
      /// Get assembly company name
      /// </summary>
      public static string AssemblyCompany
      {
         get
         {
            if (assemblyCompany_a == null)
               assemblyCompany_a = getAttributeValueAsString<AssemblyCompany2Attribute>((a) => a.CompanyName) ?? string.Empty;
            return (assemblyCompany_a);
         }
      }

      /// <summary>
      /// Get assembly company Address
      /// </summary>
      public static string AssemblyCompanyAddress
      {
         get
         {
            if (assemblyCompanyAddress_a == null)
               assemblyCompanyAddress_a = getAttributeValueAsString<AssemblyCompanyAddressAttribute>((a) => a.CompanyAddress) ?? string.Empty;
            return (assemblyCompanyAddress_a);
         }
      }

      /// <summary>
      /// Get Assembly Company Webaddress
      /// </summary>
      public static string AssemblyCompanyWebaddress
      {
         get
         {
            if (assemblyCompanyWebaddress_a == null)
               assemblyCompanyWebaddress_a = getAttributeValueAsString<AssemblyCompanyWebaddressAttribute>((a) => a.CompanyWebaddress) ?? string.Empty;
            return (assemblyCompanyWebaddress_a);
         }
      }

      /// <summary>
      /// Get Assembly Product Phone
      /// </summary>
      public static string AssemblyProductPhone
      {
         get
         {
            if (assemblyProductPhone_a == null)
               assemblyProductPhone_a = getAttributeValueAsString<AssemblyProductPhoneAttribute>((a) => a.ProductPhone) ?? string.Empty;
            return (assemblyProductPhone_a);
         }
      }

      /// <summary>
      /// Get Assembly Product Support
      /// </summary>
      public static string AssemblyProductSupport
      {
         get
         {
            if (assemblyProductSupport_a == null)
               assemblyProductSupport_a = getAttributeValueAsString<AssemblyProductSupportAttribute>((a) => a.ProductSupport) ?? string.Empty;
            return (assemblyProductSupport_a);
         }
      }

      private static string getAttributeValueAsString<T>(Func<T, string> attributeStringValue) where T : Attribute
      {
          string value = null;
          Assembly assembly = typeof(AssemblyInfoProperties).Assembly;

          // Get attribute base object
          object[] attributes = assembly.GetCustomAttributes(typeof(T), false);

          if (attributes.Any())
          {
              // cast base object into product attribute
              var attribute = (T)attributes[0];

              value = attributeStringValue(attribute);
          }

          return value;
      }
    }

    /// <summary>
    ///  Assembly Company Address attribute class
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class AssemblyCompanyAddressAttribute : Attribute
    {
      private readonly string companyAddress_a;

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="assemblyCompanyAddress"></param>
      public AssemblyCompanyAddressAttribute(string assemblyCompanyAddress)
      {
         companyAddress_a = assemblyCompanyAddress;
      }

      /// <summary>
      /// Get value
      /// </summary>
      public string CompanyAddress
      {
         get { return (companyAddress_a); }
      }
    }

   /// <summary>
   /// Assembly Company Web Address attribute class
   /// </summary>
   [AttributeUsage(AttributeTargets.Assembly)]
   public sealed class AssemblyCompanyWebaddressAttribute : Attribute
   {
      private readonly string companyWebaddress_a;

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="assemblyCompanyWebaddress"></param>
      public AssemblyCompanyWebaddressAttribute(string assemblyCompanyWebaddress)
      {
         companyWebaddress_a = assemblyCompanyWebaddress;
      }

      /// <summary>
      /// Get value
      /// </summary>
      public string CompanyWebaddress
      {
         get { return (companyWebaddress_a); }
      }
   }

   /// <summary>
   /// Assembly Product Phone attribute class
   /// </summary>
   [AttributeUsage(AttributeTargets.Assembly)]
   public sealed class AssemblyProductPhoneAttribute : Attribute
   {
      private readonly string productPhone_a;

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="assemblyProductPhone"></param>
      public AssemblyProductPhoneAttribute(string assemblyProductPhone)
      {
         productPhone_a = assemblyProductPhone;
      }

      /// <summary>
      /// Get value
      /// </summary>
      public string ProductPhone
      {
         get
         {
            return (productPhone_a);
         }
      }
   }

   /// <summary>
   /// Assembly Product Support attribute class
   /// </summary>
   [AttributeUsage(AttributeTargets.Assembly)]
   public sealed class AssemblyProductSupportAttribute : Attribute
   {
      private readonly string productSupport_a;

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="assemblyProductSupport"></param>
      public AssemblyProductSupportAttribute(string assemblyProductSupport)
      {
         productSupport_a = assemblyProductSupport;
      }

      /// <summary>
      /// Get value
      /// </summary>
      public string ProductSupport
      {
         get { return (productSupport_a); }
      }
   }

   [AttributeUsage(AttributeTargets.Assembly)]
   public sealed class AssemblyCompany2Attribute : Attribute
   {
      private readonly string companyName_a;

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="assemblyCompanyName"></param>
      public AssemblyCompany2Attribute(string assemblyCompanyName)
      {
         companyName_a = assemblyCompanyName;
      }

      /// <summary>
      /// Get value
      /// </summary>
      public string CompanyName
      {
          get { return (companyName_a); }
      }
   }

  }
}
