// Stand-in for the Xamarin.Auth library (AccountStore): only the members Sellatix needs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace Xamarin.Auth
{
    /// <summary>
    /// Keeps the saved accounts, per service, in a JSON file in the app's data folder:
    /// LocalApplicationData/Sellatix/accounts.json (on Linux $XDG_DATA_HOME or ~/.local/share).
    /// </summary>
    public class AccountStore
    {
        private static readonly object _fileLock = new object();

        private AccountStore()
        {
        }

        public static AccountStore Create()
        {
            return new AccountStore();
        }

        public IEnumerable<Account> FindAccountsForService(string serviceId)
        {
            lock (_fileLock)
            {
                return Load()
                    .Where(x => x.ServiceId == serviceId)
                    .Select(x => x.ToAccount())
                    .ToList();
            }
        }

        /// <summary>
        /// Replaces the account with the same username for that service, if any.
        /// </summary>
        public void Save(Account account, string serviceId)
        {
            lock (_fileLock)
            {
                var entries = Load();
                entries.RemoveAll(x => x.ServiceId == serviceId && x.Username == account.Username);
                entries.Add(new StoredAccount
                {
                    ServiceId = serviceId,
                    Username = account.Username,
                    Properties = new Dictionary<string, string>(account.Properties)
                });
                Write(entries);
            }
        }

        public void Delete(Account account, string serviceId)
        {
            lock (_fileLock)
            {
                var entries = Load();
                entries.RemoveAll(x => x.ServiceId == serviceId && x.Username == account.Username);
                Write(entries);
            }
        }

        private static string FilePath
        {
            get
            {
                return Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
                    "Sellatix",
                    "accounts.json");
            }
        }

        private static List<StoredAccount> Load()
        {
            var path = FilePath;
            if (!File.Exists(path))
            {
                return new List<StoredAccount>();
            }
            return JsonConvert.DeserializeObject<List<StoredAccount>>(File.ReadAllText(path))
                ?? new List<StoredAccount>();
        }

        private static void Write(List<StoredAccount> entries)
        {
            var path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Accounts are written to disk as plain indented JSON. Xamarin.Auth instead keeps them
            // in the platform's secure store, such as the keychain or keystore.
            File.WriteAllText(path, JsonConvert.SerializeObject(entries, Formatting.Indented));
        }

        private class StoredAccount
        {
            public string ServiceId { get; set; }

            public string Username { get; set; }

            public Dictionary<string, string> Properties { get; set; }

            public Account ToAccount()
            {
                var account = new Account(Username);
                foreach (var pair in Properties ?? new Dictionary<string, string>())
                {
                    account.Properties[pair.Key] = pair.Value;
                }
                return account;
            }
        }
    }
}
