/*
 * Checks the Xamarin binding of the EMDK serial-port config class through real JNI calls.
 * Properties set from C# must read back through the Java object. The bound Java enums must list
 * and look up their constants as Java does, and Java class names, nested ones included, must map
 * to the managed types registered for them.
 */
using Android.Runtime;
using Java.Interop;
using Symbol.XamarinEMDK.SerialComm;
using Xunit;

namespace BrileBex.Tests.Binding
{
    public class SerialCommConfigTests
    {
        public SerialCommConfigTests()
        {
            // What the device does at start, as Android's runtime does.
            TypeManager.RegisterAppPackages();
        }

        [Fact]
        public void SerialCommConfig_SetsAndReadsBackThroughJni()
        {
            // JNI AllocObject makes the Java object without running any constructor, and
            // TransferLocalRef hands ownership of that local reference to the managed wrapper.
            var config = Java.Lang.Object.GetObject<SerialCommConfig>(
                JNIEnv.AllocObject("com/symbol/emdk/serialcomm/SerialCommConfig"), JniHandleOwnership.TransferLocalRef);

            config.BaudRate = SerialCommConfig.BaudRates.Br115200;
            config.DataBit = SerialCommConfig.DataBits.Seven;
            config.Parity = SerialCommConfig.ParityBits.Odd;
            config.StopBit = SerialCommConfig.StopBits.OneAndHalf;

            // The baud rate is compared with the plain number 115200, while the other three
            // settings read back as their enum constants.
            Assert.Equal(115200, config.BaudRate);
            Assert.Equal(SerialCommConfig.DataBits.Seven, config.DataBit);
            Assert.Equal(SerialCommConfig.ParityBits.Odd, config.Parity);
            Assert.Equal(SerialCommConfig.StopBits.OneAndHalf, config.StopBit);
        }

        [Fact]
        public void Enums_ValuesListsTheConstants_ValueOfFindsOneByName()
        {
            // Assert.Equal compares the arrays in order, so Values() must give the constants in
            // exactly this order, which is alphabetical by name.
            Assert.Equal(new[] { SerialCommConfig.ParityBits.Even, SerialCommConfig.ParityBits.Mark,
                SerialCommConfig.ParityBits.None, SerialCommConfig.ParityBits.Odd, SerialCommConfig.ParityBits.Space },
                SerialCommConfig.ParityBits.Values());
            // ValueOf takes the Java constant name RTS_CTS, not the C# name RtsCts, and ToString
            // gives that Java name back.
            Assert.Equal(SerialCommConfig.FlowControlMode.RtsCts, SerialCommConfig.FlowControlMode.ValueOf("RTS_CTS"));
            Assert.Equal("RTS_CTS", SerialCommConfig.FlowControlMode.ValueOf("RTS_CTS").ToString());
        }

        [Fact]
        public void RegisteredJavaName_ResolvesToItsManagedType_UnknownGivesNull()
        {
            Assert.Equal(typeof(SerialCommConfig), TypeManager.GetJavaToManagedType("com/symbol/emdk/serialcomm/SerialCommConfig"));
            // An unknown class inside a known package and a class in an unregistered package both
            // map to null rather than throwing.
            Assert.Null(TypeManager.GetJavaToManagedType("com/symbol/emdk/serialcomm/NoSuchClass"));
            Assert.Null(TypeManager.GetJavaToManagedType("org/example/Unregistered"));
        }

        [Fact]
        public void NestedJavaName_ResolvesToTheNestedManagedType()
        {
            // The '$' is how Java binary names mark a nested class.
            Assert.Equal(typeof(SerialCommConfig.StopBits),
                TypeManager.GetJavaToManagedType("com/symbol/emdk/serialcomm/SerialCommConfig$StopBits"));
        }
    }
}
