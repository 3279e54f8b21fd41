using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace Register
{
    /// <summary>
    /// The licence: a machine code built from this machine, the registration code that belongs to
    /// it, and the registration stored for the current user.
    /// </summary>
    public class RegisterClass
    {
        private const string REG_KEY = @"Software\QCC_Tool";
        private const string CODE_SALT = "QCC_TOOL.Register";

        /// <summary>
        /// Built from the machine name and the network adapters' hardware addresses, so it stays
        /// the same on one machine and differs between machines.
        /// </summary>
        public string CreateCode()
        {
            string macs = string.Join(",", NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n => n.GetPhysicalAddress().ToString())
                .OrderBy(s => s));
            return Hash(Environment.MachineName + "|" + macs);
        }

        /// <summary>
        /// One-way: the registration code follows from the machine code, never the reverse.
        /// </summary>
        public string GetCode(string machineCode)
        {
            return Hash(CODE_SALT + "|" + machineCode);
        }

        /// <summary>
        /// True only when the code stored for this machine equals regCode; false with nothing
        /// stored.
        /// </summary>
        public bool BoolRegist(string machineCode, string regCode)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(REG_KEY))
            {
                return key != null && regCode == key.GetValue(machineCode) as string;
            }
        }

        public void SaveRegist(string machineCode, string regCode)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(REG_KEY))
            {
                key.SetValue(machineCode, regCode);
            }
        }

        // 16 hex digits in groups of four, e.g. "1A2B-3C4D-5E6F-7A8B".
        private static string Hash(string text)
        {
            using (SHA256 sha = SHA256.Create())
            {
                string hex = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "");
                return hex.Substring(0, 4) + "-" + hex.Substring(4, 4) + "-" + hex.Substring(8, 4) + "-" + hex.Substring(12, 4);
            }
        }
    }
}
