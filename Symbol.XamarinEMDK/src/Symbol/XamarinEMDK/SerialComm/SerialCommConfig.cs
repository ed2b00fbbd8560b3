/*
 * Exposes a Java serial-port settings object and its nested value sets to C# through JNI.
 * SerialCommConfig's four properties read and write the Java instance's fields on every access, so
 * the managed side keeps no copy of the settings, only lazily filled field IDs. Each nested type
 * keeps its own class handle and member IDs in static IntPtr fields that start at zero and are
 * filled on first use. The Java enums DataBits, FlowControlMode, ParityBits and StopBits fetch
 * their constants from static Java fields and offer ValueOf and Values, while BaudRates holds
 * plain long constants that can be assigned straight into BaudRate. Every local reference created
 * for an argument is deleted in a finally block, and references returned by Java are handed to the
 * wrapper layer with TransferLocalRef.
 */
using System;
using Android.Runtime;

namespace Symbol.XamarinEMDK.SerialComm {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']"
	[global::Android.Runtime.Register ("com/symbol/emdk/serialcomm/SerialCommConfig", DoNotGenerateAcw=true)]
	public class SerialCommConfig : global::Java.Lang.Object {
		/// <summary>
		/// Cached JNI field IDs for the four instance fields; each stays IntPtr.Zero until its
		/// property is first used, and a zero value is the signal to look the ID up.
		/// </summary>
		static IntPtr id_baudRate_J;
		static IntPtr id_dataBit_Lcom_symbol_emdk_serialcomm_SerialCommConfig_DataBits_;
		static IntPtr id_parity_Lcom_symbol_emdk_serialcomm_SerialCommConfig_ParityBits_;
		static IntPtr id_stopBit_Lcom_symbol_emdk_serialcomm_SerialCommConfig_StopBits_;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/field[@name='baudRate']"
		[global::Android.Runtime.Register ("baudRate")]
		public long BaudRate {
			// Reads the Java long field on every call, so a change made on the Java side shows up
			// at once; nothing is stored in managed memory.
			get {
				// The ID looked up here is shared with the setter below, so whichever runs first
				// fills it; "J" is the JNI descriptor for a Java long.
				if (id_baudRate_J == IntPtr.Zero)
					id_baudRate_J = JNIEnv.GetFieldID (class_ref, "baudRate", "J");
				return JNIEnv.GetLongField (Handle, id_baudRate_J);
			}
			set {
				if (id_baudRate_J == IntPtr.Zero)
					id_baudRate_J = JNIEnv.GetFieldID (class_ref, "baudRate", "J");
				// No range check happens here: any long, including zero or a negative number, is
				// written as is. Assigning BaudRates.Br9600 stores 9600 unchanged.
				JNIEnv.SetField (Handle, id_baudRate_J, value);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/field[@name='dataBit']"
		[global::Android.Runtime.Register ("dataBit")]
		public global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.DataBits DataBit {
			get {
				// The descriptor names the nested Java type with a $ separator, the JNI form for
				// an inner class; if it does not match the Java declaration, the lookup fails on
				// first access, not when the class loads.
				if (id_dataBit_Lcom_symbol_emdk_serialcomm_SerialCommConfig_DataBits_ == IntPtr.Zero)
					id_dataBit_Lcom_symbol_emdk_serialcomm_SerialCommConfig_DataBits_ = JNIEnv.GetFieldID (class_ref, "dataBit", "Lcom/symbol/emdk/serialcomm/SerialCommConfig$DataBits;");
				// GetObjectField returns a new local reference, which the next line gives to the
				// wrapper.
				IntPtr __ret = JNIEnv.GetObjectField (Handle, id_dataBit_Lcom_symbol_emdk_serialcomm_SerialCommConfig_DataBits_);
				// TransferLocalRef hands that local reference over to the returned wrapper, so
				// this getter must not delete it itself.
				return global::Java.Lang.Object.GetObject<global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.DataBits> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (id_dataBit_Lcom_symbol_emdk_serialcomm_SerialCommConfig_DataBits_ == IntPtr.Zero)
					id_dataBit_Lcom_symbol_emdk_serialcomm_SerialCommConfig_DataBits_ = JNIEnv.GetFieldID (class_ref, "dataBit", "Lcom/symbol/emdk/serialcomm/SerialCommConfig$DataBits;");
				// Turns the managed wrapper into a fresh local reference for the JNI call.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				// The Java field keeps its own reference to the object, so the temporary local one
				// can be released once SetField returns.
				try {
					JNIEnv.SetField (Handle, id_dataBit_Lcom_symbol_emdk_serialcomm_SerialCommConfig_DataBits_, native_value);
				} finally {
					// Deleting in finally keeps a failing SetField from leaking the local
					// reference; JNI local references are a limited resource within each native
					// frame.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/field[@name='parity']"
		[global::Android.Runtime.Register ("parity")]
		public global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.ParityBits Parity {
			// Same read path as DataBit, using the ParityBits descriptor; each read wraps whatever
			// constant the Java field holds at that moment.
			get {
				if (id_parity_Lcom_symbol_emdk_serialcomm_SerialCommConfig_ParityBits_ == IntPtr.Zero)
					id_parity_Lcom_symbol_emdk_serialcomm_SerialCommConfig_ParityBits_ = JNIEnv.GetFieldID (class_ref, "parity", "Lcom/symbol/emdk/serialcomm/SerialCommConfig$ParityBits;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, id_parity_Lcom_symbol_emdk_serialcomm_SerialCommConfig_ParityBits_);
				return global::Java.Lang.Object.GetObject<global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.ParityBits> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			// Mirrors the DataBit setter: a temporary local reference is made, stored into the
			// field, then released in finally.
			set {
				if (id_parity_Lcom_symbol_emdk_serialcomm_SerialCommConfig_ParityBits_ == IntPtr.Zero)
					id_parity_Lcom_symbol_emdk_serialcomm_SerialCommConfig_ParityBits_ = JNIEnv.GetFieldID (class_ref, "parity", "Lcom/symbol/emdk/serialcomm/SerialCommConfig$ParityBits;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, id_parity_Lcom_symbol_emdk_serialcomm_SerialCommConfig_ParityBits_, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/field[@name='stopBit']"
		[global::Android.Runtime.Register ("stopBit")]
		public global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.StopBits StopBit {
			// Same read path as DataBit, using the StopBits descriptor.
			get {
				if (id_stopBit_Lcom_symbol_emdk_serialcomm_SerialCommConfig_StopBits_ == IntPtr.Zero)
					id_stopBit_Lcom_symbol_emdk_serialcomm_SerialCommConfig_StopBits_ = JNIEnv.GetFieldID (class_ref, "stopBit", "Lcom/symbol/emdk/serialcomm/SerialCommConfig$StopBits;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, id_stopBit_Lcom_symbol_emdk_serialcomm_SerialCommConfig_StopBits_);
				return global::Java.Lang.Object.GetObject<global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.StopBits> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			// Same write path as DataBit; the local reference made for value is dropped whether or
			// not SetField succeeds.
			set {
				if (id_stopBit_Lcom_symbol_emdk_serialcomm_SerialCommConfig_StopBits_ == IntPtr.Zero)
					id_stopBit_Lcom_symbol_emdk_serialcomm_SerialCommConfig_StopBits_ = JNIEnv.GetFieldID (class_ref, "stopBit", "Lcom/symbol/emdk/serialcomm/SerialCommConfig$StopBits;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, id_stopBit_Lcom_symbol_emdk_serialcomm_SerialCommConfig_StopBits_, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
		
		/// <summary>
		/// Resolves the Java class with FindClass, passing java_class_handle by ref so the handle
		/// it obtains is stored in that static field and reused on later calls. Every field ID
		/// lookup in this class goes through here first.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/symbol/emdk/serialcomm/SerialCommConfig", ref java_class_handle);
			}
		}
		
		/// <summary>
		/// Java.Lang.Object uses ThresholdClass and ThresholdType to tell whether the runtime type
		/// is this binding type itself or a managed subclass of it.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}
		
		protected override global::System.Type ThresholdType {
			get { return typeof (SerialCommConfig); }
		}
		
		/// <summary>
		/// Wraps an existing Java reference; transfer tells the base class how to treat that
		/// reference. This is the only constructor, so an instance always starts from a Java-side
		/// handle.
		/// </summary>
		protected SerialCommConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Storage for the handle that class_ref fills. Each nested type declares its own field
		/// with this name, so every Java class is cached separately.
		/// </summary>
		internal static IntPtr java_class_handle;
		// Metadata.xml XPath class reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='BaudRates']"
		[global::Android.Runtime.Register ("com/symbol/emdk/serialcomm/SerialCommConfig$BaudRates", DoNotGenerateAcw=true)]
		public class BaudRates : global::Java.Lang.Object {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='BaudRates']/field[@name='BR_115200']"
			[global::Android.Runtime.Register ("BR_115200")]
			public const long Br115200 = (long) 115200;
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='BaudRates']/field[@name='BR_1200']"
			[global::Android.Runtime.Register ("BR_1200")]
			public const long Br1200 = (long) 1200;
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='BaudRates']/field[@name='BR_14400']"
			[global::Android.Runtime.Register ("BR_14400")]
			public const long Br14400 = (long) 14400;
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='BaudRates']/field[@name='BR_19200']"
			[global::Android.Runtime.Register ("BR_19200")]
			public const long Br19200 = (long) 19200;
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='BaudRates']/field[@name='BR_230400']"
			[global::Android.Runtime.Register ("BR_230400")]
			public const long Br230400 = (long) 230400;
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='BaudRates']/field[@name='BR_2400']"
			[global::Android.Runtime.Register ("BR_2400")]
			public const long Br2400 = (long) 2400;
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='BaudRates']/field[@name='BR_28800']"
			[global::Android.Runtime.Register ("BR_28800")]
			public const long Br28800 = (long) 28800;
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='BaudRates']/field[@name='BR_300']"
			[global::Android.Runtime.Register ("BR_300")]
			public const long Br300 = (long) 300;
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='BaudRates']/field[@name='BR_38400']"
			[global::Android.Runtime.Register ("BR_38400")]
			public const long Br38400 = (long) 38400;
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='BaudRates']/field[@name='BR_460800']"
			[global::Android.Runtime.Register ("BR_460800")]
			public const long Br460800 = (long) 460800;
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='BaudRates']/field[@name='BR_4800']"
			[global::Android.Runtime.Register ("BR_4800")]
			public const long Br4800 = (long) 4800;
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='BaudRates']/field[@name='BR_57600']"
			[global::Android.Runtime.Register ("BR_57600")]
			public const long Br57600 = (long) 57600;
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='BaudRates']/field[@name='BR_921600']"
			[global::Android.Runtime.Register ("BR_921600")]
			public const long Br921600 = (long) 921600;
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='BaudRates']/field[@name='BR_9600']"
			[global::Android.Runtime.Register ("BR_9600")]
			public const long Br9600 = (long) 9600;
			/// <summary>
			/// The long constants above are C# consts, copied into calling code at compile time and
			/// never read through JNI; for example Br115200 is simply 115200. This handle serves
			/// class_ref below, which the constructor path uses.
			/// </summary>
			internal static IntPtr java_class_handle;
			/// <summary>
			/// Looks up the nested class by its $-qualified name; its handle is kept apart from the
			/// outer class's handle.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/symbol/emdk/serialcomm/SerialCommConfig$BaudRates", ref java_class_handle);
				}
			}
			
			/// <summary>
			/// Lets the base class tell a direct BaudRates from a managed subclass, as in the outer
			/// class.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}
			
			protected override global::System.Type ThresholdType {
				get { return typeof (BaudRates); }
			}
			
			/// <summary>
			/// Wraps an existing Java reference instead of creating a new Java object.
			/// </summary>
			protected BaudRates (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
			/// <summary>
			/// Method ID of the no-argument Java constructor, filled on the first direct
			/// construction of an exact BaudRates.
			/// </summary>
			static IntPtr id_ctor;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='BaudRates']/constructor[@name='SerialCommConfig.BaudRates' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			public BaudRates () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// The base constructor received IntPtr.Zero, so a non-zero Handle here means a
				// Java object is already attached, and creating another would replace it.
				if (Handle != IntPtr.Zero)
					return;
				
				// A managed subclass needs the Java type registered for that subclass, so the
				// object is created from GetType() with the "()V" signature rather than from
				// BaudRates' own class and cached constructor ID.
				if (GetType () != typeof (BaudRates)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					// StartCreateInstance allocates the Java object and SetHandle binds it to this
					// wrapper; FinishCreateInstance then runs the Java constructor, so the wrapper
					// is bound before the constructor body executes.
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// Path for an exact BaudRates: the constructor ID is looked up once and reused by
				// later instances.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				// Same two-step creation as above, but through the cached class handle and
				// constructor ID.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			}
			
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='DataBits']"
		[global::Android.Runtime.Register ("com/symbol/emdk/serialcomm/SerialCommConfig$DataBits", DoNotGenerateAcw=true)]
		public sealed class DataBits : global::Java.Lang.Enum {
			/// <summary>
			/// Field IDs for the two static enum constants and method IDs for valueOf and values,
			/// all zero until first use.
			/// </summary>
			static IntPtr id_EIGHT;
			static IntPtr id_SEVEN;
			internal static IntPtr java_class_handle;
			static IntPtr id_valueOf_Ljava_lang_String_;
			static IntPtr id_values;
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='DataBits']/field[@name='EIGHT']"
			[global::Android.Runtime.Register ("EIGHT")]
			public static global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.DataBits Eight {
				// Each read fetches the static Java field again and wraps it; only the field ID is
				// cached, never the constant.
				get {
					if (id_EIGHT == IntPtr.Zero)
						id_EIGHT = JNIEnv.GetStaticFieldID (class_ref, "EIGHT", "Lcom/symbol/emdk/serialcomm/SerialCommConfig$DataBits;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, id_EIGHT);
					// TransferLocalRef lets the wrapper layer own and release the local reference
					// that GetStaticObjectField returned.
					return global::Java.Lang.Object.GetObject<global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.DataBits> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='DataBits']/field[@name='SEVEN']"
			[global::Android.Runtime.Register ("SEVEN")]
			public static global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.DataBits Seven {
				// Same lookup as Eight, for the SEVEN constant.
				get {
					if (id_SEVEN == IntPtr.Zero)
						id_SEVEN = JNIEnv.GetStaticFieldID (class_ref, "SEVEN", "Lcom/symbol/emdk/serialcomm/SerialCommConfig$DataBits;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, id_SEVEN);
					return global::Java.Lang.Object.GetObject<global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.DataBits> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}
			/// <summary>
			/// Class handle for the DataBits enum, kept in this type's own java_class_handle.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/symbol/emdk/serialcomm/SerialCommConfig$DataBits", ref java_class_handle);
				}
			}
			
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}
			
			protected override global::System.Type ThresholdType {
				get { return typeof (DataBits); }
			}
			
			/// <summary>
			/// Internal, so code outside this assembly cannot construct a DataBits; callers get
			/// instances from the static properties, ValueOf or Values.
			/// </summary>
			internal DataBits (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='DataBits']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/symbol/emdk/serialcomm/SerialCommConfig$DataBits;", "")]
			public static unsafe global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.DataBits ValueOf (string p0)
			{
				// Calls the Java enum's static valueOf with a constant's Java name. For example,
				// ValueOf("SEVEN") gives the same Java constant that Seven reads; a name that
				// matches no constant makes Java throw IllegalArgumentException, which surfaces as
				// an exception here.
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/symbol/emdk/serialcomm/SerialCommConfig$DataBits;");
				// The managed string is copied into a new Java string, whose local reference must
				// be freed in finally.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					// A one-slot argument array on the stack, which is why the method is unsafe;
					// it lives only for this call.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					// The returned reference passes to the wrapper, so only the argument string
					// needs explicit cleanup.
					var __rm = global::Java.Lang.Object.GetObject<global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.DataBits> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
					return __rm;
				} finally {
					// Runs even when valueOf throws, so the Java string never leaks.
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
			
			// Metadata.xml XPath method reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='DataBits']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lcom/symbol/emdk/serialcomm/SerialCommConfig$DataBits;", "")]
			public static global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.DataBits[] Values ()
			{
				// Java's values() returns a new array holding every constant in declaration order.
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/symbol/emdk/serialcomm/SerialCommConfig$DataBits;");
				// GetArray builds a managed DataBits[] from the Java array and takes over the
				// array's local reference; each call yields a separate array, so changing one
				// affects neither Java nor later calls.
				return (global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.DataBits[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.DataBits));
			}
			
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='FlowControlMode']"
		[global::Android.Runtime.Register ("com/symbol/emdk/serialcomm/SerialCommConfig$FlowControlMode", DoNotGenerateAcw=true)]
		public sealed class FlowControlMode : global::Java.Lang.Enum {
			/// <summary>
			/// Same layout as DataBits, with four constants instead of two.
			/// </summary>
			static IntPtr id_DSR_DTR;
			static IntPtr id_NONE;
			static IntPtr id_RTS_CTS;
			static IntPtr id_XON_XOFF;
			internal static IntPtr java_class_handle;
			static IntPtr id_valueOf_Ljava_lang_String_;
			static IntPtr id_values;
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='FlowControlMode']/field[@name='DSR_DTR']"
			[global::Android.Runtime.Register ("DSR_DTR")]
			public static global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.FlowControlMode DsrDtr {
				// Reads DSR_DTR from the Java class on each access, wrapping the returned local
				// reference.
				get {
					if (id_DSR_DTR == IntPtr.Zero)
						id_DSR_DTR = JNIEnv.GetStaticFieldID (class_ref, "DSR_DTR", "Lcom/symbol/emdk/serialcomm/SerialCommConfig$FlowControlMode;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, id_DSR_DTR);
					return global::Java.Lang.Object.GetObject<global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.FlowControlMode> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='FlowControlMode']/field[@name='NONE']"
			[global::Android.Runtime.Register ("NONE")]
			public static global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.FlowControlMode None {
				// Same pattern as DsrDtr; this None belongs to FlowControlMode and is unrelated to
				// ParityBits.None.
				get {
					if (id_NONE == IntPtr.Zero)
						id_NONE = JNIEnv.GetStaticFieldID (class_ref, "NONE", "Lcom/symbol/emdk/serialcomm/SerialCommConfig$FlowControlMode;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, id_NONE);
					return global::Java.Lang.Object.GetObject<global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.FlowControlMode> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='FlowControlMode']/field[@name='RTS_CTS']"
			[global::Android.Runtime.Register ("RTS_CTS")]
			public static global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.FlowControlMode RtsCts {
				// Same lookup as DsrDtr, for RTS_CTS.
				get {
					if (id_RTS_CTS == IntPtr.Zero)
						id_RTS_CTS = JNIEnv.GetStaticFieldID (class_ref, "RTS_CTS", "Lcom/symbol/emdk/serialcomm/SerialCommConfig$FlowControlMode;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, id_RTS_CTS);
					return global::Java.Lang.Object.GetObject<global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.FlowControlMode> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='FlowControlMode']/field[@name='XON_XOFF']"
			[global::Android.Runtime.Register ("XON_XOFF")]
			public static global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.FlowControlMode XonXoff {
				// Same lookup as DsrDtr, for XON_XOFF.
				get {
					if (id_XON_XOFF == IntPtr.Zero)
						id_XON_XOFF = JNIEnv.GetStaticFieldID (class_ref, "XON_XOFF", "Lcom/symbol/emdk/serialcomm/SerialCommConfig$FlowControlMode;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, id_XON_XOFF);
					return global::Java.Lang.Object.GetObject<global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.FlowControlMode> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}
			/// <summary>
			/// Class handle for FlowControlMode, cached in its own java_class_handle.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/symbol/emdk/serialcomm/SerialCommConfig$FlowControlMode", ref java_class_handle);
				}
			}
			
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}
			
			protected override global::System.Type ThresholdType {
				get { return typeof (FlowControlMode); }
			}
			
			/// <summary>
			/// Internal, so outside code reaches instances only through the static members.
			/// </summary>
			internal FlowControlMode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='FlowControlMode']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/symbol/emdk/serialcomm/SerialCommConfig$FlowControlMode;", "")]
			public static unsafe global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.FlowControlMode ValueOf (string p0)
			{
				// Same valueOf path as DataBits: a Java string is made, passed in a one-slot stack
				// array, then freed; for example ValueOf("RTS_CTS") gives the constant RtsCts
				// reads.
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/symbol/emdk/serialcomm/SerialCommConfig$FlowControlMode;");
				// Local reference released in the finally below, even if the call throws.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					var __rm = global::Java.Lang.Object.GetObject<global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.FlowControlMode> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
					return __rm;
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
			
			// Metadata.xml XPath method reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='FlowControlMode']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lcom/symbol/emdk/serialcomm/SerialCommConfig$FlowControlMode;", "")]
			public static global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.FlowControlMode[] Values ()
			{
				// Returns all four modes in declaration order, as a new managed array on each
				// call.
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/symbol/emdk/serialcomm/SerialCommConfig$FlowControlMode;");
				return (global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.FlowControlMode[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.FlowControlMode));
			}
			
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='ParityBits']"
		[global::Android.Runtime.Register ("com/symbol/emdk/serialcomm/SerialCommConfig$ParityBits", DoNotGenerateAcw=true)]
		public sealed class ParityBits : global::Java.Lang.Enum {
			/// <summary>
			/// IDs for five parity constants plus valueOf and values, each filled on first use.
			/// </summary>
			static IntPtr id_EVEN;
			static IntPtr id_MARK;
			static IntPtr id_NONE;
			static IntPtr id_ODD;
			static IntPtr id_SPACE;
			internal static IntPtr java_class_handle;
			static IntPtr id_valueOf_Ljava_lang_String_;
			static IntPtr id_values;
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='ParityBits']/field[@name='EVEN']"
			[global::Android.Runtime.Register ("EVEN")]
			public static global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.ParityBits Even {
				// Each parity property reads its static Java field afresh and returns a wrapper
				// owning the returned reference.
				get {
					if (id_EVEN == IntPtr.Zero)
						id_EVEN = JNIEnv.GetStaticFieldID (class_ref, "EVEN", "Lcom/symbol/emdk/serialcomm/SerialCommConfig$ParityBits;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, id_EVEN);
					return global::Java.Lang.Object.GetObject<global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.ParityBits> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='ParityBits']/field[@name='MARK']"
			[global::Android.Runtime.Register ("MARK")]
			public static global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.ParityBits Mark {
				// Same lookup as Even, for MARK.
				get {
					if (id_MARK == IntPtr.Zero)
						id_MARK = JNIEnv.GetStaticFieldID (class_ref, "MARK", "Lcom/symbol/emdk/serialcomm/SerialCommConfig$ParityBits;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, id_MARK);
					return global::Java.Lang.Object.GetObject<global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.ParityBits> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='ParityBits']/field[@name='NONE']"
			[global::Android.Runtime.Register ("NONE")]
			public static global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.ParityBits None {
				// Same lookup as Even, for NONE; the descriptor keeps it apart from
				// FlowControlMode's NONE.
				get {
					if (id_NONE == IntPtr.Zero)
						id_NONE = JNIEnv.GetStaticFieldID (class_ref, "NONE", "Lcom/symbol/emdk/serialcomm/SerialCommConfig$ParityBits;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, id_NONE);
					return global::Java.Lang.Object.GetObject<global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.ParityBits> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='ParityBits']/field[@name='ODD']"
			[global::Android.Runtime.Register ("ODD")]
			public static global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.ParityBits Odd {
				// Same lookup as Even, for ODD.
				get {
					if (id_ODD == IntPtr.Zero)
						id_ODD = JNIEnv.GetStaticFieldID (class_ref, "ODD", "Lcom/symbol/emdk/serialcomm/SerialCommConfig$ParityBits;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, id_ODD);
					return global::Java.Lang.Object.GetObject<global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.ParityBits> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='ParityBits']/field[@name='SPACE']"
			[global::Android.Runtime.Register ("SPACE")]
			public static global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.ParityBits Space {
				// Same lookup as Even, for SPACE.
				get {
					if (id_SPACE == IntPtr.Zero)
						id_SPACE = JNIEnv.GetStaticFieldID (class_ref, "SPACE", "Lcom/symbol/emdk/serialcomm/SerialCommConfig$ParityBits;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, id_SPACE);
					return global::Java.Lang.Object.GetObject<global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.ParityBits> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}
			/// <summary>
			/// Class handle for ParityBits; every ID lookup in this type goes through it.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/symbol/emdk/serialcomm/SerialCommConfig$ParityBits", ref java_class_handle);
				}
			}
			
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}
			
			protected override global::System.Type ThresholdType {
				get { return typeof (ParityBits); }
			}
			
			/// <summary>
			/// Internal wrapping constructor; outside code gets constants only through the static
			/// members.
			/// </summary>
			internal ParityBits (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='ParityBits']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/symbol/emdk/serialcomm/SerialCommConfig$ParityBits;", "")]
			public static unsafe global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.ParityBits ValueOf (string p0)
			{
				// Name-to-constant lookup through Java's valueOf; ValueOf("ODD") yields what Odd
				// reads, and an unknown name ends in a Java exception.
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/symbol/emdk/serialcomm/SerialCommConfig$ParityBits;");
				// Java copy of the argument, owned by this method until the finally below deletes
				// it.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					var __rm = global::Java.Lang.Object.GetObject<global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.ParityBits> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
					return __rm;
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
			
			// Metadata.xml XPath method reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='ParityBits']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lcom/symbol/emdk/serialcomm/SerialCommConfig$ParityBits;", "")]
			public static global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.ParityBits[] Values ()
			{
				// All five parity constants in declaration order, copied into a new managed
				// ParityBits[] each call.
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/symbol/emdk/serialcomm/SerialCommConfig$ParityBits;");
				return (global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.ParityBits[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.ParityBits));
			}
			
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='StopBits']"
		[global::Android.Runtime.Register ("com/symbol/emdk/serialcomm/SerialCommConfig$StopBits", DoNotGenerateAcw=true)]
		public sealed class StopBits : global::Java.Lang.Enum {
			/// <summary>
			/// IDs for three stop-bit constants plus valueOf and values, zero until first use.
			/// </summary>
			static IntPtr id_ONE;
			static IntPtr id_ONE_AND_HALF;
			static IntPtr id_TWO;
			internal static IntPtr java_class_handle;
			static IntPtr id_valueOf_Ljava_lang_String_;
			static IntPtr id_values;
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='StopBits']/field[@name='ONE']"
			[global::Android.Runtime.Register ("ONE")]
			public static global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.StopBits One {
				// Reads the ONE constant from Java on each access; only its field ID is cached.
				get {
					if (id_ONE == IntPtr.Zero)
						id_ONE = JNIEnv.GetStaticFieldID (class_ref, "ONE", "Lcom/symbol/emdk/serialcomm/SerialCommConfig$StopBits;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, id_ONE);
					return global::Java.Lang.Object.GetObject<global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.StopBits> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='StopBits']/field[@name='ONE_AND_HALF']"
			[global::Android.Runtime.Register ("ONE_AND_HALF")]
			public static global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.StopBits OneAndHalf {
				// Same lookup as One, for ONE_AND_HALF.
				get {
					if (id_ONE_AND_HALF == IntPtr.Zero)
						id_ONE_AND_HALF = JNIEnv.GetStaticFieldID (class_ref, "ONE_AND_HALF", "Lcom/symbol/emdk/serialcomm/SerialCommConfig$StopBits;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, id_ONE_AND_HALF);
					return global::Java.Lang.Object.GetObject<global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.StopBits> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='StopBits']/field[@name='TWO']"
			[global::Android.Runtime.Register ("TWO")]
			public static global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.StopBits Two {
				// Same lookup as One, for TWO.
				get {
					if (id_TWO == IntPtr.Zero)
						id_TWO = JNIEnv.GetStaticFieldID (class_ref, "TWO", "Lcom/symbol/emdk/serialcomm/SerialCommConfig$StopBits;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, id_TWO);
					return global::Java.Lang.Object.GetObject<global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.StopBits> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}
			/// <summary>
			/// Class handle for StopBits, cached in this type's own java_class_handle.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/symbol/emdk/serialcomm/SerialCommConfig$StopBits", ref java_class_handle);
				}
			}
			
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}
			
			protected override global::System.Type ThresholdType {
				get { return typeof (StopBits); }
			}
			
			/// <summary>
			/// Internal wrapping constructor; instances come from the static members below.
			/// </summary>
			internal StopBits (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='StopBits']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/symbol/emdk/serialcomm/SerialCommConfig$StopBits;", "")]
			public static unsafe global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.StopBits ValueOf (string p0)
			{
				// Same valueOf path as the other enums; ValueOf("TWO") yields the constant Two
				// reads.
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/symbol/emdk/serialcomm/SerialCommConfig$StopBits;");
				// This string's local reference is the only one the method must free itself.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					// The result reference passes to the wrapper through TransferLocalRef.
					var __rm = global::Java.Lang.Object.GetObject<global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.StopBits> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
					return __rm;
				} finally {
					// Frees the argument string even when valueOf throws.
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
			
			// Metadata.xml XPath method reference: path="/api/package[@name='com.symbol.emdk.serialcomm']/class[@name='SerialCommConfig']/class[@name='StopBits']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lcom/symbol/emdk/serialcomm/SerialCommConfig$StopBits;", "")]
			public static global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.StopBits[] Values ()
			{
				// Method ID for values(), shared by every later call.
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/symbol/emdk/serialcomm/SerialCommConfig$StopBits;");
				// Converts the Java array of all three constants, in declaration order, into a new
				// managed StopBits[] and gives up the array's local reference.
				return (global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.StopBits[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Symbol.XamarinEMDK.SerialComm.SerialCommConfig.StopBits));
			}
			
		}
	}
}
