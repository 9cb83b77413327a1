/*
 * Before each test the constructor writes PD and BUYURL values for test products under both roots
 * of HKEY_LOCAL_MACHINE, and Dispose deletes those product keys afterwards, so every test sees the
 * same registry. Each URL carries the length of its root, so an assertion can tell which root a
 * URL was read from.
 */
using System;
using ActKey;
using Microsoft.Win32;
using Xunit;

namespace ActKey.Tests
{
    /// <summary>
    /// The products' keys as the installers write them, here into Mono's registry.
    /// </summary>
    public class BuyLinkTests : IDisposable
    {
        /// <summary>
        /// The roots are 26 and 38 characters long, and these lengths appear in the URLs written
        /// under each.
        /// </summary>
        private static readonly string[] Roots = { "Software\\Zentemex Software", "Software\\WOW6432Node\\Zentemex Software" };

        public BuyLinkTests()
        {
            foreach (string root in Roots)
            {
                Write(root + "\\Test Repair\\actkey", "PD", "201");
                // The length of the root tells the two copies apart: 26 for the first root, 38 for
                // the WOW6432Node one.
                Write(root + "\\Test Repair\\0", "BUYURL", "https://buy.example.com/" + root.Length + "/201");
                Write(root + "\\Test Recover\\actkey", "PD", "147");
                // Product 147 keeps its PD under its base name but its buy URLs under two edition
                // keys; the tests expect a third argument of "1OQY" to pick the Media Edition URL
                // and an empty one to pick the Pro Edition URL.
                Write(root + "\\Test Recover - Media Edition\\0", "BUYURL", "https://buy.example.com/" + root.Length + "/147/media");
                Write(root + "\\Test Recover - Pro Edition\\0", "BUYURL", "https://buy.example.com/" + root.Length + "/147/pro");
            }
        }

        private static void Write(string key, string name, string value)
        {
            using (RegistryKey created = Registry.LocalMachine.CreateSubKey(key))
            {
                created.SetValue(name, value);
            }
        }

        public void Dispose()
        {
            foreach (string root in Roots)
            {
                foreach (string product in new[] { "Test Repair", "Test Recover", "Test Recover - Media Edition", "Test Recover - Pro Edition" })
                {
                    // Passing false means a key that is already gone raises no error.
                    Registry.LocalMachine.DeleteSubKeyTree(root + "\\" + product, false);
                }
            }
        }

        [Fact]
        public void BuyUrlFor64bitIsTheOneOfTheProductWithThatOpid()
        {
            BuyLink buyLink = new BuyLink();
            string site = "https://buy.example.com/" + Roots[0].Length;

            Assert.Equal(site + "/201", buyLink.buyUrlFor64bit("11", "201", ""));
            Assert.Equal(site + "/147/media", buyLink.buyUrlFor64bit("11", "147", "1OQY"));
            Assert.Equal(site + "/147/pro", buyLink.buyUrlFor64bit("11", "147", ""));
            // An OPID that no product's PD holds gives "".
            Assert.Equal("", buyLink.buyUrlFor64bit("11", "999", ""));
        }

        [Fact]
        public void BuyUrlFor32bitIsTheOneUnderWow6432Node()
        {
            BuyLink buyLink = new BuyLink();
            string site = "https://buy.example.com/" + Roots[1].Length;

            Assert.Equal(site + "/201", buyLink.buyUrlFor32bit("11", "201", ""));
            Assert.Equal(site + "/147/media", buyLink.buyUrlFor32bit("11", "147", "1OQY"));
            Assert.Equal("", buyLink.buyUrlFor32bit("11", "999", ""));
        }
    }
}
