namespace Torritix.Client.Framework.Helper.Tests
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Win32;
    using Xunit;

    /// <summary>
    /// Writes string values under HKLM (Mono keeps a real registry) and, on Dispose, removes the
    /// keys it created.
    /// </summary>
    public class LocalMachineEntries : IDisposable
    {
        private readonly List<string> _createdKeys = new List<string>();

        public void Write(string path, params string[] namesAndValues)
        {
            using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            {
                // Remembers the topmost key that is missing, so Dispose removes only what this wrote.
                string[] parts = path.Split('\\');
                for (int i = 1; i <= parts.Length; i++)
                {
                    string prefix = string.Join("\\", parts, 0, i);
                    using (var existing = hklm.OpenSubKey(prefix))
                    {
                        if (existing == null)
                        {
                            _createdKeys.Add(prefix);
                            break;
                        }
                    }
                }

                using (var key = hklm.CreateSubKey(path))
                {
                    for (int i = 0; i < namesAndValues.Length; i += 2)
                    {
                        key.SetValue(namesAndValues[i], namesAndValues[i + 1]);
                    }
                }
            }
        }

        public void Dispose()
        {
            using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            {
                foreach (string key in _createdKeys)
                {
                    hklm.DeleteSubKeyTree(key, false);
                }
            }
        }
    }

    /// <summary>
    /// The tests that write under HKLM run one at a time.
    /// </summary>
    [CollectionDefinition(Name)]
    public class LocalMachineCollection
    {
        public const string Name = "HKLM";
    }
}
