/*
 * Maps Java class names in seven binding packages to the managed wrapper types that stand for
 * them. RegisterPackages gives the runtime's TypeManager a list of Java package paths and one
 * lookup delegate per package, and the runtime calls those delegates when it needs the managed
 * type of a Java class in one of those packages. Each delegate builds its package's name table the
 * first time it is asked, caches it in a static field, and passes it to Lookup. Lookup finds the
 * managed name through TypeManager.LookupTypeMapping and turns it into a Type with Type.GetType.
 * Either step can yield null when a name is unknown.
 */
using System;

namespace Java.Interop {
	
		/// <summary>
		/// Holds only static state and static methods. No instance is created here; the class is
		/// reached through RegisterPackages and the delegates it hands out.
		/// </summary>
		internal class __TypeRegistrations {
		
					/// <summary>
					/// One cache per Java package, each null until that package's lookup delegate
					/// first runs. After that, the array is reused on every later lookup, so a
					/// package that is never queried never allocates its table. Each element has
					/// the form "javaName:ManagedName". Java nested classes use '$' and managed
					/// nesting uses '/'.
					/// </summary>
					static string[] package_com_symbol_emdk_mappings;
					static string[] package_com_symbol_emdk_barcode_mappings;
					static string[] package_com_symbol_emdk_notification_mappings;
					static string[] package_com_symbol_emdk_personalshopper_mappings;
					static string[] package_com_symbol_emdk_scanandpair_mappings;
					static string[] package_com_symbol_emdk_serialcomm_mappings;
					static string[] package_com_symbol_emdk_simulscan_mappings;

			/// <summary>
			/// Has to run before the runtime can resolve any of these Java classes to wrappers.
			/// Until it does, the seven delegates are unknown to TypeManager and none of the tables
			/// below is reachable. The method only builds two arrays and hands them over, so it
			/// does no type loading itself.
			/// </summary>
			public static void RegisterPackages ()
			{
				// Package paths use '/' separators, matching the Java names held in the tables.
				// Position matters: the path at index i is answered by the delegate at the same
				// index in lookups. Because of that, a new package needs an entry in both arrays
				// at matching positions.
				string[] _packages = new string[] {
					
						"com/symbol/emdk",
						"com/symbol/emdk/barcode",
						"com/symbol/emdk/notification",
						"com/symbol/emdk/personalshopper",
						"com/symbol/emdk/scanandpair",
						"com/symbol/emdk/serialcomm",
						"com/symbol/emdk/simulscan"
				};
				// Method-group conversions turn each static lookup method into a Converter<string,
				// Type>, taking a Java class name and returning a Type or null. The order mirrors
				// _packages exactly; swapping two entries would send one package's classes to
				// another package's table, and every lookup for them would come back null.
				Converter<string, Type>[] lookups = new Converter<string, Type>[] {
					
						lookup_com_symbol_emdk_package,
						lookup_com_symbol_emdk_barcode_package,
						lookup_com_symbol_emdk_notification_package,
						lookup_com_symbol_emdk_personalshopper_package,
						lookup_com_symbol_emdk_scanandpair_package,
						lookup_com_symbol_emdk_serialcomm_package,
						lookup_com_symbol_emdk_simulscan_package
				};

				// Passes both arrays as parallel lists, so the two must have the same length and
				// the same order.
				TypeManager.RegisterPackages (_packages, lookups);
			}
			
			/// <summary>
			/// Used by every per-package delegate. It takes the cached table for one package and
			/// the full Java class name being resolved. The table decides the managed name. This
			/// method only converts that name into a runtime Type, so no string work is repeated
			/// per package.
			/// </summary>
			static Type Lookup (string[] mappings, string javaType)
			{
				// Each table entry holds a Java name and a managed name separated by a colon. The
				// result is the managed part for the entry whose Java part equals javaType, or
				// null when no entry matches. For example,
				// "com/symbol/emdk/EMDKResults$STATUS_CODE" yields
				// "Symbol.XamarinEMDK.EMDKResults/STATUS_CODE".
				string managedType = TypeManager.LookupTypeMapping (mappings, javaType);
				// Type.GetType is given a name with no assembly qualifier, so it looks only in the
				// calling assembly and the core library. The wrapper types therefore have to be
				// compiled into this same assembly. If a name cannot be resolved there, the result
				// is null rather than an exception. A nested type's '/' becomes the '+' Type.GetType reads.
				return managedType == null ? null : Type.GetType (managedType.Replace ('/', '+'));
			}
			
			
				/// <summary>
				/// Answers for classes directly in the com/symbol/emdk package. klass is the full
				/// slash-separated Java name, with '$' before each nested class.
				/// </summary>
				static Type lookup_com_symbol_emdk_package (string klass)
				{
					// The null test is the only guard, so the table is built on the first call and
					// the same array is returned to Lookup on each later call.
					if (package_com_symbol_emdk_mappings == null) {
						// Nested Java classes such as EMDKManager$StatusData map to managed nested
						// types written with '/'. Lookup rewrites that name to
						// EMDKManager+StatusData before resolving it. Every managed name in this
						// table sits in one namespace, and Type.GetType looks only in this
						// assembly, so each listed type must be compiled here.
						package_com_symbol_emdk_mappings = new string[] {
							"com/symbol/emdk/EMDKBase:Symbol.XamarinEMDK.EMDKBase",
							"com/symbol/emdk/EMDKException:Symbol.XamarinEMDK.EMDKException",
							"com/symbol/emdk/EMDKManager:Symbol.XamarinEMDK.EMDKManager",
							"com/symbol/emdk/EMDKManager$FEATURE_TYPE:Symbol.XamarinEMDK.EMDKManager/FEATURE_TYPE",
							"com/symbol/emdk/EMDKManager$StatusData:Symbol.XamarinEMDK.EMDKManager/StatusData",
							"com/symbol/emdk/EMDKResults:Symbol.XamarinEMDK.EMDKResults",
							"com/symbol/emdk/EMDKResults$EXTENDED_STATUS_CODE:Symbol.XamarinEMDK.EMDKResults/EXTENDED_STATUS_CODE",
							"com/symbol/emdk/EMDKResults$STATUS_CODE:Symbol.XamarinEMDK.EMDKResults/STATUS_CODE",
							"com/symbol/emdk/ProfileManager:Symbol.XamarinEMDK.ProfileManager",
							"com/symbol/emdk/ProfileManager$PROFILE_FLAG:Symbol.XamarinEMDK.ProfileManager/PROFILE_FLAG",
							"com/symbol/emdk/ProfileManager$ResultData:Symbol.XamarinEMDK.ProfileManager/ResultData",
							"com/symbol/emdk/VersionManager:Symbol.XamarinEMDK.VersionManager",
							"com/symbol/emdk/VersionManager$VERSION_TYPE:Symbol.XamarinEMDK.VersionManager/VERSION_TYPE",
						};
					}
					// Returns null for a class of this package that has no entry, such as a Java
					// class added later without a matching line above.
					return Lookup (package_com_symbol_emdk_mappings, klass);
				}
			
				/// <summary>
				/// Answers for com/symbol/emdk/barcode, by far the largest table, with up to three
				/// levels of nesting under ScannerConfig.
				/// </summary>
				static Type lookup_com_symbol_emdk_barcode_package (string klass)
				{
					// Same first-use pattern as the other delegates: build once, then reuse the
					// cached array.
					if (package_com_symbol_emdk_barcode_mappings == null) {
						// Managed names do not always copy the Java names, so the right side of
						// each entry is what decides the lookup. DecoderParams becomes
						// DecoderParameters, Scanner$TriggerType becomes TriggerTypes, OcrA has no
						// Decoder suffix, and Isbt128ContactMode maps to Isbt128ConcatMode. A deep
						// trace: ScannerConfig$ReaderParams$ReaderSpecific$CameraSpecific maps to
						// ScannerConfig/ReaderParameters/ReaderSpecifics/CameraSpecifics, which
						// Lookup turns into
						// ScannerConfig+ReaderParameters+ReaderSpecifics+CameraSpecifics. Entries
						// follow ordinal order of the Java name, as AimType before AimingPattern
						// and PickList before PicklistEx show.
						package_com_symbol_emdk_barcode_mappings = new string[] {
							"com/symbol/emdk/barcode/BarcodeManager:Symbol.XamarinEMDK.Barcode.BarcodeManager",
							"com/symbol/emdk/barcode/BarcodeManager$ConnectionState:Symbol.XamarinEMDK.Barcode.BarcodeManager/ConnectionState",
							"com/symbol/emdk/barcode/BarcodeManager$DeviceIdentifier:Symbol.XamarinEMDK.Barcode.BarcodeManager/DeviceIdentifier",
							"com/symbol/emdk/barcode/InterfaceConfig:Symbol.XamarinEMDK.Barcode.InterfaceConfig",
							"com/symbol/emdk/barcode/ScanDataCollection:Symbol.XamarinEMDK.Barcode.ScanDataCollection",
							"com/symbol/emdk/barcode/ScanDataCollection$LabelType:Symbol.XamarinEMDK.Barcode.ScanDataCollection/LabelType",
							"com/symbol/emdk/barcode/ScanDataCollection$ScanData:Symbol.XamarinEMDK.Barcode.ScanDataCollection/ScanData",
							"com/symbol/emdk/barcode/Scanner:Symbol.XamarinEMDK.Barcode.Scanner",
							"com/symbol/emdk/barcode/Scanner$TriggerType:Symbol.XamarinEMDK.Barcode.Scanner/TriggerTypes",
							"com/symbol/emdk/barcode/ScannerConfig:Symbol.XamarinEMDK.Barcode.ScannerConfig",
							"com/symbol/emdk/barcode/ScannerConfig$AdaptiveScanning:Symbol.XamarinEMDK.Barcode.ScannerConfig/AdaptiveScanning",
							"com/symbol/emdk/barcode/ScannerConfig$AimType:Symbol.XamarinEMDK.Barcode.ScannerConfig/AimType",
							"com/symbol/emdk/barcode/ScannerConfig$AimingPattern:Symbol.XamarinEMDK.Barcode.ScannerConfig/AimingPattern",
							"com/symbol/emdk/barcode/ScannerConfig$AudioStreamType:Symbol.XamarinEMDK.Barcode.ScannerConfig/AudioStreamType",
							"com/symbol/emdk/barcode/ScannerConfig$BeamWidth:Symbol.XamarinEMDK.Barcode.ScannerConfig/BeamWidth",
							"com/symbol/emdk/barcode/ScannerConfig$BooklandFormat:Symbol.XamarinEMDK.Barcode.ScannerConfig/BooklandFormat",
							"com/symbol/emdk/barcode/ScannerConfig$CheckDigit:Symbol.XamarinEMDK.Barcode.ScannerConfig/CheckDigit",
							"com/symbol/emdk/barcode/ScannerConfig$CheckDigitScheme:Symbol.XamarinEMDK.Barcode.ScannerConfig/CheckDigitScheme",
							"com/symbol/emdk/barcode/ScannerConfig$CheckDigitType:Symbol.XamarinEMDK.Barcode.ScannerConfig/CheckDigitType",
							"com/symbol/emdk/barcode/ScannerConfig$CodeIdType:Symbol.XamarinEMDK.Barcode.ScannerConfig/CodeIdType",
							"com/symbol/emdk/barcode/ScannerConfig$CouponReport:Symbol.XamarinEMDK.Barcode.ScannerConfig/CouponReport",
							"com/symbol/emdk/barcode/ScannerConfig$DecodeAudioFeedbackMode:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecodeAudioFeedbackMode",
							"com/symbol/emdk/barcode/ScannerConfig$DecodeLEDFeedbackMode:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecodeLEDFeedbackMode",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$AustralianPostal:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/AustralianPostalDecoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$Aztec:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/AztecDecoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$BaseDecoder:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/BaseDecoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$CanadianPostal:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/CanadianPostalDecoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$Chinese2of5:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/Chinese2of5Decoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$CodaBar:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/CodaBarDecoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$Code11:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/Code11Decoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$Code128:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/Code128Decoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$Code39:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/Code39Decoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$Code93:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/Code93Decoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$CompositeAB:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/CompositeABDecoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$CompositeC:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/CompositeCDecoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$D2of5:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/D2of5Decoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$DataMatrix:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/DataMatrixDecoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$DutchPostal:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/DutchPostalDecoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$Ean13:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/Ean13Decoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$Ean8:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/Ean8Decoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$Gs1Databar:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/Gs1DatabarDecoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$Gs1DatabarExp:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/Gs1DatabarExpDecoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$Gs1DatabarLim:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/Gs1DatabarLimDecoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$HanXin:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/HanXinDecoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$I2of5:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/I2of5Decoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$JapanesePostal:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/JapanesePostalDecoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$Korean3of5:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/Korean3of5Decoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$MailMark:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/MailMarkDecoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$Matrix2of5:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/Matrix2of5Decoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$MaxiCode:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/MaxiCodeDecoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$MicroPdf:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/MicroPdfDecoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$MicroQr:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/MicroQrDecoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$Msi:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/MsiDecoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$OcrA:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/OcrA",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$OcrB:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/OcrB",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$Pdf417:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/Pdf417Decoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$QrCode:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/QrCodeDecoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$Signature:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/SignatureDecoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$Tlc39:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/Tlc39Decoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$TriOptic39:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/TriOptic39Decoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$UkPostal:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/UkPostalDecoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$UpcEanParams:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/UpcEanParameters",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$Upca:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/UpcaDecoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$Upce0:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/Upce0Decoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$Upce1:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/Upce1Decoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$Us4State:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/Us4StateDecoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$Us4StateFics:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/Us4StateFicsDecoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$UsPlanet:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/UsPlanetDecoder",
							"com/symbol/emdk/barcode/ScannerConfig$DecoderParams$UsPostNet:Symbol.XamarinEMDK.Barcode.ScannerConfig/DecoderParameters/UsPostNetDecoder",
							"com/symbol/emdk/barcode/ScannerConfig$GS1LimitedSecurityLevel:Symbol.XamarinEMDK.Barcode.ScannerConfig/GS1LimitedSecurityLevel",
							"com/symbol/emdk/barcode/ScannerConfig$HanXinInverse:Symbol.XamarinEMDK.Barcode.ScannerConfig/HanXinInverse",
							"com/symbol/emdk/barcode/ScannerConfig$IlluminationMode:Symbol.XamarinEMDK.Barcode.ScannerConfig/IlluminationMode",
							"com/symbol/emdk/barcode/ScannerConfig$InterfaceParams:Symbol.XamarinEMDK.Barcode.ScannerConfig/InterfaceParams",
							"com/symbol/emdk/barcode/ScannerConfig$Inverse1DMode:Symbol.XamarinEMDK.Barcode.ScannerConfig/Inverse1DMode",
							"com/symbol/emdk/barcode/ScannerConfig$InverseOcr:Symbol.XamarinEMDK.Barcode.ScannerConfig/InverseOcr",
							"com/symbol/emdk/barcode/ScannerConfig$Isbt128ContactMode:Symbol.XamarinEMDK.Barcode.ScannerConfig/Isbt128ConcatMode",
							"com/symbol/emdk/barcode/ScannerConfig$LcdMode:Symbol.XamarinEMDK.Barcode.ScannerConfig/LcdMode",
							"com/symbol/emdk/barcode/ScannerConfig$LinearSecurityLevel:Symbol.XamarinEMDK.Barcode.ScannerConfig/LinearSecurityLevel",
							"com/symbol/emdk/barcode/ScannerConfig$MultiBarcodeParams:Symbol.XamarinEMDK.Barcode.ScannerConfig/MultiBarcodeParams",
							"com/symbol/emdk/barcode/ScannerConfig$OcrAVariant:Symbol.XamarinEMDK.Barcode.ScannerConfig/OcrAVariant",
							"com/symbol/emdk/barcode/ScannerConfig$OcrBVariant:Symbol.XamarinEMDK.Barcode.ScannerConfig/OcrBVariant",
							"com/symbol/emdk/barcode/ScannerConfig$OcrLines:Symbol.XamarinEMDK.Barcode.ScannerConfig/OcrLines",
							"com/symbol/emdk/barcode/ScannerConfig$OcrParams:Symbol.XamarinEMDK.Barcode.ScannerConfig/OcrParams",
							"com/symbol/emdk/barcode/ScannerConfig$OneDQuietZoneLevel:Symbol.XamarinEMDK.Barcode.ScannerConfig/OneDQuietZoneLevel",
							"com/symbol/emdk/barcode/ScannerConfig$PairAfterScannerReboot:Symbol.XamarinEMDK.Barcode.ScannerConfig/PairAfterScannerReboot",
							"com/symbol/emdk/barcode/ScannerConfig$PickList:Symbol.XamarinEMDK.Barcode.ScannerConfig/PickList",
							"com/symbol/emdk/barcode/ScannerConfig$PicklistEx:Symbol.XamarinEMDK.Barcode.ScannerConfig/PicklistEx",
							"com/symbol/emdk/barcode/ScannerConfig$PoorQualityDecodeEffortLevel:Symbol.XamarinEMDK.Barcode.ScannerConfig/PoorQualityDecodeEffortLevel",
							"com/symbol/emdk/barcode/ScannerConfig$PowerMode:Symbol.XamarinEMDK.Barcode.ScannerConfig/PowerMode",
							"com/symbol/emdk/barcode/ScannerConfig$Preamble:Symbol.XamarinEMDK.Barcode.ScannerConfig/Preamble",
							"com/symbol/emdk/barcode/ScannerConfig$ReaderParams:Symbol.XamarinEMDK.Barcode.ScannerConfig/ReaderParameters",
							"com/symbol/emdk/barcode/ScannerConfig$ReaderParams$ReaderSpecific:Symbol.XamarinEMDK.Barcode.ScannerConfig/ReaderParameters/ReaderSpecifics",
							"com/symbol/emdk/barcode/ScannerConfig$ReaderParams$ReaderSpecific$CameraSpecific:Symbol.XamarinEMDK.Barcode.ScannerConfig/ReaderParameters/ReaderSpecifics/CameraSpecifics",
							"com/symbol/emdk/barcode/ScannerConfig$ReaderParams$ReaderSpecific$ContinuousRead:Symbol.XamarinEMDK.Barcode.ScannerConfig/ReaderParameters/ReaderSpecifics/ContinuousRead",
							"com/symbol/emdk/barcode/ScannerConfig$ReaderParams$ReaderSpecific$ImagerSpecific:Symbol.XamarinEMDK.Barcode.ScannerConfig/ReaderParameters/ReaderSpecifics/ImagerSpecifics",
							"com/symbol/emdk/barcode/ScannerConfig$ReaderParams$ReaderSpecific$LaserSpecific:Symbol.XamarinEMDK.Barcode.ScannerConfig/ReaderParameters/ReaderSpecifics/LaserSpecifics",
							"com/symbol/emdk/barcode/ScannerConfig$ScanMode:Symbol.XamarinEMDK.Barcode.ScannerConfig/ScanMode",
							"com/symbol/emdk/barcode/ScannerConfig$ScanParams:Symbol.XamarinEMDK.Barcode.ScannerConfig/ScanParameters",
							"com/symbol/emdk/barcode/ScannerConfig$SecurityLevel:Symbol.XamarinEMDK.Barcode.ScannerConfig/SecurityLevel",
							"com/symbol/emdk/barcode/ScannerConfig$SkipOnUnSupported:Symbol.XamarinEMDK.Barcode.ScannerConfig/SkipOnUnSupported",
							"com/symbol/emdk/barcode/ScannerConfig$SupplementalMode:Symbol.XamarinEMDK.Barcode.ScannerConfig/SupplementalMode",
							"com/symbol/emdk/barcode/ScannerConfig$UccLinkMode:Symbol.XamarinEMDK.Barcode.ScannerConfig/UccLinkMode",
							"com/symbol/emdk/barcode/ScannerConfig$UdiParams:Symbol.XamarinEMDK.Barcode.ScannerConfig/UdiParameters",
							"com/symbol/emdk/barcode/ScannerConfig$VerifyCheckDigit:Symbol.XamarinEMDK.Barcode.ScannerConfig/VerifyCheckDigit",
							"com/symbol/emdk/barcode/ScannerConfig$ViewFinderMode:Symbol.XamarinEMDK.Barcode.ScannerConfig/ViewFinderMode",
							"com/symbol/emdk/barcode/ScannerException:Symbol.XamarinEMDK.Barcode.ScannerException",
							"com/symbol/emdk/barcode/ScannerInfo:Symbol.XamarinEMDK.Barcode.ScannerInfo",
							"com/symbol/emdk/barcode/ScannerInfo$ConnectionType:Symbol.XamarinEMDK.Barcode.ScannerInfo/ConnectionType",
							"com/symbol/emdk/barcode/ScannerInfo$DecoderType:Symbol.XamarinEMDK.Barcode.ScannerInfo/DecoderType",
							"com/symbol/emdk/barcode/ScannerInfo$DeviceType:Symbol.XamarinEMDK.Barcode.ScannerInfo/DeviceType",
							"com/symbol/emdk/barcode/ScannerResults:Symbol.XamarinEMDK.Barcode.ScannerResults",
							"com/symbol/emdk/barcode/StatusData:Symbol.XamarinEMDK.Barcode.StatusData",
							"com/symbol/emdk/barcode/StatusData$ScannerStates:Symbol.XamarinEMDK.Barcode.StatusData/ScannerStates",
							"com/symbol/emdk/barcode/TokenizedData:Symbol.XamarinEMDK.Barcode.TokenizedData",
							"com/symbol/emdk/barcode/TokenizedData$Keys:Symbol.XamarinEMDK.Barcode.TokenizedData/Keys",
							"com/symbol/emdk/barcode/TokenizedData$Token:Symbol.XamarinEMDK.Barcode.TokenizedData/Token",
						};
					}
					// A renamed managed type resolves only if its new name is written on the right
					// side of its entry. Otherwise Type.GetType finds nothing and this returns
					// null.
					return Lookup (package_com_symbol_emdk_barcode_mappings, klass);
				}
			
				/// <summary>
				/// Answers for com/symbol/emdk/notification. Java classes here sit directly in the
				/// package, apart from the nested classes of Notification and NotificationManager.
				/// </summary>
				static Type lookup_com_symbol_emdk_notification_package (string klass)
				{
					// Built on the first lookup for this package only. It is independent of the
					// other six caches, so asking for a notification class leaves the barcode
					// table unbuilt.
					if (package_com_symbol_emdk_notification_mappings == null) {
						// The Java class Notification maps to NotificationConfig, and its nested
						// Beep maps to NotificationConfig/Beeping. A lookup of
						// "com/symbol/emdk/notification/Notification$Beep" therefore ends in
						// Type.GetType("Symbol.XamarinEMDK.Notification.NotificationConfig+Beeping").
						package_com_symbol_emdk_notification_mappings = new string[] {
							"com/symbol/emdk/notification/ConnectionType:Symbol.XamarinEMDK.Notification.ConnectionType",
							"com/symbol/emdk/notification/DeviceInfo:Symbol.XamarinEMDK.Notification.DeviceInfo",
							"com/symbol/emdk/notification/DeviceType:Symbol.XamarinEMDK.Notification.DeviceType",
							"com/symbol/emdk/notification/Notification:Symbol.XamarinEMDK.Notification.NotificationConfig",
							"com/symbol/emdk/notification/Notification$Beep:Symbol.XamarinEMDK.Notification.NotificationConfig/Beeping",
							"com/symbol/emdk/notification/Notification$BeepParams:Symbol.XamarinEMDK.Notification.NotificationConfig/BeepParams",
							"com/symbol/emdk/notification/Notification$LEDParams:Symbol.XamarinEMDK.Notification.NotificationConfig/LEDParams",
							"com/symbol/emdk/notification/Notification$VibrateParams:Symbol.XamarinEMDK.Notification.NotificationConfig/VibrateParams",
							"com/symbol/emdk/notification/NotificationDevice:Symbol.XamarinEMDK.Notification.NotificationDevice",
							"com/symbol/emdk/notification/NotificationException:Symbol.XamarinEMDK.Notification.NotificationException",
							"com/symbol/emdk/notification/NotificationManager:Symbol.XamarinEMDK.Notification.NotificationManager",
							"com/symbol/emdk/notification/NotificationManager$DeviceIdentifier:Symbol.XamarinEMDK.Notification.NotificationManager/DeviceIdentifier",
							"com/symbol/emdk/notification/NotificationResults:Symbol.XamarinEMDK.Notification.NotificationResults",
						};
					}
					// The same cached array is passed on every call after the first, so Lookup's
					// cost is just the table match and the Type.GetType call.
					return Lookup (package_com_symbol_emdk_notification_mappings, klass);
				}
			
				/// <summary>
				/// Answers for com/symbol/emdk/personalshopper, covering the cradle and diagnostic
				/// classes and the package's main entry class.
				/// </summary>
				static Type lookup_com_symbol_emdk_personalshopper_package (string klass)
				{
					// Stays null until the first personalshopper class is resolved.
					if (package_com_symbol_emdk_personalshopper_mappings == null) {
						// The Java class PersonalShopper maps to the managed PersonalShopperMgr,
						// so searching the managed side for a type named PersonalShopper would
						// find nothing. CradleConfig$CradleLocation is the only nested class in
						// this table.
						package_com_symbol_emdk_personalshopper_mappings = new string[] {
							"com/symbol/emdk/personalshopper/Cradle:Symbol.XamarinEMDK.PersonalShopper.Cradle",
							"com/symbol/emdk/personalshopper/CradleConfig:Symbol.XamarinEMDK.PersonalShopper.CradleConfig",
							"com/symbol/emdk/personalshopper/CradleConfig$CradleLocation:Symbol.XamarinEMDK.PersonalShopper.CradleConfig/CradleLocation",
							"com/symbol/emdk/personalshopper/CradleException:Symbol.XamarinEMDK.PersonalShopper.CradleException",
							"com/symbol/emdk/personalshopper/CradleInfo:Symbol.XamarinEMDK.PersonalShopper.CradleInfo",
							"com/symbol/emdk/personalshopper/CradleLedFlashInfo:Symbol.XamarinEMDK.PersonalShopper.CradleLedFlashInfo",
							"com/symbol/emdk/personalshopper/CradleResults:Symbol.XamarinEMDK.PersonalShopper.CradleResults",
							"com/symbol/emdk/personalshopper/Diagnostic:Symbol.XamarinEMDK.PersonalShopper.Diagnostic",
							"com/symbol/emdk/personalshopper/DiagnosticConfig:Symbol.XamarinEMDK.PersonalShopper.DiagnosticConfig",
							"com/symbol/emdk/personalshopper/DiagnosticData:Symbol.XamarinEMDK.PersonalShopper.DiagnosticData",
							"com/symbol/emdk/personalshopper/DiagnosticException:Symbol.XamarinEMDK.PersonalShopper.DiagnosticException",
							"com/symbol/emdk/personalshopper/DiagnosticParamId:Symbol.XamarinEMDK.PersonalShopper.DiagnosticParamId",
							"com/symbol/emdk/personalshopper/DiagnosticResults:Symbol.XamarinEMDK.PersonalShopper.DiagnosticResults",
							"com/symbol/emdk/personalshopper/PersonalShopper:Symbol.XamarinEMDK.PersonalShopper.PersonalShopperMgr",
						};
					}
					// Returns the wrapper Type, or null when the class has no entry or the managed
					// name does not resolve in this assembly.
					return Lookup (package_com_symbol_emdk_personalshopper_mappings, klass);
				}
			
				/// <summary>
				/// Answers for com/symbol/emdk/scanandpair. Most of its nested classes hang off
				/// ScanAndPairConfig, and StatusData has one more.
				/// </summary>
				static Type lookup_com_symbol_emdk_scanandpair_package (string klass)
				{
					// Built lazily like the other tables, on the first lookup that reaches this
					// delegate.
					if (package_com_symbol_emdk_scanandpair_mappings == null) {
						// Several nested names are widened on the managed side. BluetoothInfo
						// becomes BluetoothInformation, ScanInfo becomes ScanInformation, and
						// NotificationType becomes NotificationTypes. ScanDataType, TriggerType
						// and DeviceIdentifier keep their Java names.
						package_com_symbol_emdk_scanandpair_mappings = new string[] {
							"com/symbol/emdk/scanandpair/ScanAndPairConfig:Symbol.XamarinEMDK.ScanAndPair.ScanAndPairConfig",
							"com/symbol/emdk/scanandpair/ScanAndPairConfig$BluetoothInfo:Symbol.XamarinEMDK.ScanAndPair.ScanAndPairConfig/BluetoothInformation",
							"com/symbol/emdk/scanandpair/ScanAndPairConfig$DeviceIdentifier:Symbol.XamarinEMDK.ScanAndPair.ScanAndPairConfig/DeviceIdentifier",
							"com/symbol/emdk/scanandpair/ScanAndPairConfig$NotificationType:Symbol.XamarinEMDK.ScanAndPair.ScanAndPairConfig/NotificationTypes",
							"com/symbol/emdk/scanandpair/ScanAndPairConfig$ScanDataType:Symbol.XamarinEMDK.ScanAndPair.ScanAndPairConfig/ScanDataType",
							"com/symbol/emdk/scanandpair/ScanAndPairConfig$ScanInfo:Symbol.XamarinEMDK.ScanAndPair.ScanAndPairConfig/ScanInformation",
							"com/symbol/emdk/scanandpair/ScanAndPairConfig$TriggerType:Symbol.XamarinEMDK.ScanAndPair.ScanAndPairConfig/TriggerType",
							"com/symbol/emdk/scanandpair/ScanAndPairException:Symbol.XamarinEMDK.ScanAndPair.ScanAndPairException",
							"com/symbol/emdk/scanandpair/ScanAndPairManager:Symbol.XamarinEMDK.ScanAndPair.ScanAndPairManager",
							"com/symbol/emdk/scanandpair/ScanAndPairResults:Symbol.XamarinEMDK.ScanAndPair.ScanAndPairResults",
							"com/symbol/emdk/scanandpair/StatusData:Symbol.XamarinEMDK.ScanAndPair.StatusData",
							"com/symbol/emdk/scanandpair/StatusData$ScanAndPairStates:Symbol.XamarinEMDK.ScanAndPair.StatusData/ScanAndPairStates",
						};
					}
					// The scanandpair StatusData entry is separate from the barcode StatusData
					// entry. Each package resolves only through its own table, so the same simple
					// name in two packages causes no clash.
					return Lookup (package_com_symbol_emdk_scanandpair_mappings, klass);
				}
			
				/// <summary>
				/// Answers for com/symbol/emdk/serialcomm.
				/// </summary>
				static Type lookup_com_symbol_emdk_serialcomm_package (string klass)
				{
					// The cache is filled only here, and only when it is still null.
					if (package_com_symbol_emdk_serialcomm_mappings == null) {
						// Two Java classes map to differently named managed types. SerialComm
						// becomes SerialCommMgr, and SerialCommManager becomes SerialCommMgrEX. So
						// "com/symbol/emdk/serialcomm/SerialComm$ControlSignal" resolves through
						// SerialCommMgr/ControlSignal to SerialCommMgr+ControlSignal. The
						// configuration enums such as BaudRates and StopBits keep their Java names
						// as nested types of SerialCommConfig.
						package_com_symbol_emdk_serialcomm_mappings = new string[] {
							"com/symbol/emdk/serialcomm/SerialComm:Symbol.XamarinEMDK.SerialComm.SerialCommMgr",
							"com/symbol/emdk/serialcomm/SerialComm$ControlSignal:Symbol.XamarinEMDK.SerialComm.SerialCommMgr/ControlSignal",
							"com/symbol/emdk/serialcomm/SerialCommConfig:Symbol.XamarinEMDK.SerialComm.SerialCommConfig",
							"com/symbol/emdk/serialcomm/SerialCommConfig$BaudRates:Symbol.XamarinEMDK.SerialComm.SerialCommConfig/BaudRates",
							"com/symbol/emdk/serialcomm/SerialCommConfig$DataBits:Symbol.XamarinEMDK.SerialComm.SerialCommConfig/DataBits",
							"com/symbol/emdk/serialcomm/SerialCommConfig$FlowControlMode:Symbol.XamarinEMDK.SerialComm.SerialCommConfig/FlowControlMode",
							"com/symbol/emdk/serialcomm/SerialCommConfig$ParityBits:Symbol.XamarinEMDK.SerialComm.SerialCommConfig/ParityBits",
							"com/symbol/emdk/serialcomm/SerialCommConfig$StopBits:Symbol.XamarinEMDK.SerialComm.SerialCommConfig/StopBits",
							"com/symbol/emdk/serialcomm/SerialCommException:Symbol.XamarinEMDK.SerialComm.SerialCommException",
							"com/symbol/emdk/serialcomm/SerialCommManager:Symbol.XamarinEMDK.SerialComm.SerialCommMgrEX",
							"com/symbol/emdk/serialcomm/SerialCommResults:Symbol.XamarinEMDK.SerialComm.SerialCommResults",
							"com/symbol/emdk/serialcomm/SerialPortInfo:Symbol.XamarinEMDK.SerialComm.SerialPortInfo",
						};
					}
					// Same tail as every other delegate: the package's table plus the requested
					// name go to Lookup, which gives back a Type or null.
					return Lookup (package_com_symbol_emdk_serialcomm_mappings, klass);
				}
			
				/// <summary>
				/// Answers for com/symbol/emdk/simulscan, the last package registered and the last
				/// delegate in the lookups array.
				/// </summary>
				static Type lookup_com_symbol_emdk_simulscan_package (string klass)
				{
					// On the first simulscan lookup the table is created and kept for the rest of
					// the process.
					if (package_com_symbol_emdk_simulscan_mappings == null) {
						// Unlike the barcode table, nearly every name here matches its Java class
						// one for one. Only SimulScanManager, SimulScanReaderInfo and
						// SimulScanStatusData have nested types, mapped with '/' as elsewhere,
						// such as SimulScanStatusData$ExtendedStatus to
						// SimulScanStatusData/ExtendedStatus.
						package_com_symbol_emdk_simulscan_mappings = new string[] {
							"com/symbol/emdk/simulscan/RegionType:Symbol.XamarinEMDK.SimulScan.RegionType",
							"com/symbol/emdk/simulscan/SimulScanConfig:Symbol.XamarinEMDK.SimulScan.SimulScanConfig",
							"com/symbol/emdk/simulscan/SimulScanData:Symbol.XamarinEMDK.SimulScan.SimulScanData",
							"com/symbol/emdk/simulscan/SimulScanElement:Symbol.XamarinEMDK.SimulScan.SimulScanElement",
							"com/symbol/emdk/simulscan/SimulScanException:Symbol.XamarinEMDK.SimulScan.SimulScanException",
							"com/symbol/emdk/simulscan/SimulScanGroup:Symbol.XamarinEMDK.SimulScan.SimulScanGroup",
							"com/symbol/emdk/simulscan/SimulScanManager:Symbol.XamarinEMDK.SimulScan.SimulScanManager",
							"com/symbol/emdk/simulscan/SimulScanManager$DeviceIdentifier:Symbol.XamarinEMDK.SimulScan.SimulScanManager/DeviceIdentifier",
							"com/symbol/emdk/simulscan/SimulScanMultiTemplate:Symbol.XamarinEMDK.SimulScan.SimulScanMultiTemplate",
							"com/symbol/emdk/simulscan/SimulScanReader:Symbol.XamarinEMDK.SimulScan.SimulScanReader",
							"com/symbol/emdk/simulscan/SimulScanReaderInfo:Symbol.XamarinEMDK.SimulScan.SimulScanReaderInfo",
							"com/symbol/emdk/simulscan/SimulScanReaderInfo$DeviceType:Symbol.XamarinEMDK.SimulScan.SimulScanReaderInfo/DeviceType",
							"com/symbol/emdk/simulscan/SimulScanRegion:Symbol.XamarinEMDK.SimulScan.SimulScanRegion",
							"com/symbol/emdk/simulscan/SimulScanResults:Symbol.XamarinEMDK.SimulScan.SimulScanResults",
							"com/symbol/emdk/simulscan/SimulScanStatusData:Symbol.XamarinEMDK.SimulScan.SimulScanStatusData",
							"com/symbol/emdk/simulscan/SimulScanStatusData$ExtendedStatus:Symbol.XamarinEMDK.SimulScan.SimulScanStatusData/ExtendedStatus",
							"com/symbol/emdk/simulscan/SimulScanStatusData$SimulScanStatus:Symbol.XamarinEMDK.SimulScan.SimulScanStatusData/SimulScanStatus",
							"com/symbol/emdk/simulscan/SimulScanTemplate:Symbol.XamarinEMDK.SimulScan.SimulScanTemplate",
							"com/symbol/emdk/simulscan/SimulScanTemplateElement:Symbol.XamarinEMDK.SimulScan.SimulScanTemplateElement",
							"com/symbol/emdk/simulscan/SimulScanTemplateGroup:Symbol.XamarinEMDK.SimulScan.SimulScanTemplateGroup",
							"com/symbol/emdk/simulscan/SimulScanTemplateRegion:Symbol.XamarinEMDK.SimulScan.SimulScanTemplateRegion",
						};
					}
					// A null result means this package has no wrapper for the requested class.
					return Lookup (package_com_symbol_emdk_simulscan_mappings, klass);
				}
			
		}
}
