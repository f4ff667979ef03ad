using System;

using Microsoft.Win32;

namespace MELBEREN
{
   /// <summary>
   /// Reads and writes application settings in the registry.
   /// </summary>
   /// 
   public class RegistryManager
   {
      private string _ApplicationName = "";
      public RegistryManager()
      {
      }
      public RegistryManager(string applicationName) 
      {
         _ApplicationName = applicationName;      
      }
      public string ApplicationName
      {
         get{return _ApplicationName;}
         set{_ApplicationName = value;}
      }
      public string KIReadKey(string keyName)
      {
         RegistryKey rk;
         String keyValue = null;
         // The key is opened for reading only. GetValue gives null for an absent value, so null
         // is returned then, not "", and so it is when the key itself is missing.
         rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\KIBase\\" + _ApplicationName);
         if(rk != null)
         {
            keyValue = (string)rk.GetValue(keyName);
            rk.Close();
         }
         return keyValue;
      }

      public int KIWriteKey(string keyName, string keyValue)
      {
         RegistryKey rk = Registry.LocalMachine.CreateSubKey("SOFTWARE\\KIBase\\" + _ApplicationName);
         rk.SetValue(keyName, keyValue);
         rk.Close();
         return 0;
      }
      public bool KIIsKeyExist(string keyName)
      {
         RegistryKey rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\KIBase\\" + _ApplicationName);
         if(rk == null)
         {
            return false;
         }
         string[] keyNames = rk.GetValueNames();
        
         // Value names are compared ignoring case, as the registry compares them.
         foreach (string s in keyNames)
            if (string.Compare(s, keyName, StringComparison.OrdinalIgnoreCase) == 0)
            {         
               rk.Close();
               return true;
            }

         rk.Close();
         return false;
      }
   }
}
