/*
 * Tests DpiAwareness. In the plain test run the DPI is 96; another value is given through the
 * WINAPI_SCREEN_DPI environment variable. Because the class keeps the first value it reads, the
 * 144 DPI case runs in a separate application domain, and its results come back through the
 * domain's SetData and GetData. IsActive is stored as the HighDPI entry in the current user's
 * registry.
 */
using System;
using CommonLib.Generics;
using Xunit;

namespace DorteTia.Tests
{
    public class DpiTests
    {
        private const string DpiVariable = "WINAPI_SCREEN_DPI";

        [Fact]
        public void LogicalToDeviceUnits_keeps_pixels_at_96_dpi()
        {
            Assert.Equal(96, DpiAwareness.CurrentDpi);
            Assert.Equal(96, DpiAwareness.ScreenDpi);
            // At 96 DPI the factor is 1, so 100 logical units stay 100.
            Assert.Equal(100, DpiAwareness.LogicalToDeviceUnits(100));
            Assert.False(DpiAwareness.IsOn4kScreen);
        }

        /// <summary>
        /// DpiAwareness keeps the DPI it read first, so the screen of 144 DPI is read in an
        /// application domain of its own.
        /// </summary>
        [Fact]
        public void LogicalToDeviceUnits_scales_at_a_higher_dpi()
        {
            // The new domain gets the same setup, so it loads the same assemblies, but with fresh
            // static state, so DpiAwareness reads the variable again there.
            AppDomain domain = AppDomain.CreateDomain("HighDpi", null, AppDomain.CurrentDomain.SetupInformation);
            // Set before the callback, because the new domain reads the variable on its first use
            // of DpiAwareness.
            Environment.SetEnvironmentVariable(DpiVariable, "144");
            try
            {
                domain.DoCallBack(LeseDpiWerte);
            }
            finally
            {
                // Cleared in finally, so later tests see the default DPI even if the callback
                // throws.
                Environment.SetEnvironmentVariable(DpiVariable, null);
            }

            Assert.Equal(144, domain.GetData("CurrentDpi"));
            Assert.Equal(144, domain.GetData("ScreenDpi"));
            // 144 / 96 = 1.5, so 100 logical units become 150 device units, and at this DPI
            // IsOn4kScreen is true.
            Assert.Equal(150, domain.GetData("LogicalToDeviceUnits"));
            Assert.Equal(true, domain.GetData("IsOn4kScreen"));
            AppDomain.Unload(domain);
        }

        private static void LeseDpiWerte()
        {
            AppDomain domain = AppDomain.CurrentDomain;
            // The values are stored in the domain's data slots, because the static state of this
            // domain doesn't reach the calling domain.
            domain.SetData("CurrentDpi", DpiAwareness.CurrentDpi);
            domain.SetData("ScreenDpi", DpiAwareness.ScreenDpi);
            domain.SetData("LogicalToDeviceUnits", DpiAwareness.LogicalToDeviceUnits(100));
            domain.SetData("IsOn4kScreen", DpiAwareness.IsOn4kScreen);
        }

        [Fact]
        public void IsActive_is_kept_in_the_registry()
        {
            bool vorher = DpiAwareness.IsActive;
            try
            {
                DpiAwareness.IsActive = true;
                Assert.True(DpiAwareness.IsActive);
                // true is written as the string "1", and false as "0".
                Assert.Equal("1", JallerixRegistry.HKCU.ReadEntry("HighDPI"));
                DpiAwareness.IsActive = false;
                Assert.Equal("0", JallerixRegistry.HKCU.ReadEntry("HighDPI"));
            }
            finally
            {
                // Restores the earlier setting, so the registry entry is as it was before the
                // test.
                DpiAwareness.IsActive = vorher;
            }
        }
    }
}
