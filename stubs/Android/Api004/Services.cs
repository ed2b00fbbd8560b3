// Stand-in for Mono.Android's Android.Telephony (the phone radio), Android.Speech (the speech
// recognizer's intent), Android.Security.Keystore with Java.Security and Javax.Crypto (keys kept in
// the phone's key store, AES ciphers), and the Android Support Library's FingerprintManagerCompat and
// CancellationSignal (Xamarin.Android.Support.Compat), with the members the framework calls. The
// radio, the fingerprint sensor and the key store are the phone's (AndroidDevice.Phone).
using System;
using System.Collections.Generic;
using Android.Content;
using AndroidDevice;

namespace Android.Telephony
{
    public enum PhoneType
    {
        None = 0,
        Gsm = 1,
        Cdma = 2,
        Sip = 3,
    }

    public enum CallState
    {
        Idle = 0,
        Ringing = 1,
        Offhook = 2,
    }

    public partial class TelephonyManager : Java.Lang.Object
    {
        internal TelephonyManager(PhoneType phoneType)
        {
            PhoneType = phoneType;
        }

        public PhoneType PhoneType { get; }

        /// <summary>Off hook while the phone's dialer is in a call.</summary>
        public CallState CallState => Phone.Current.CallingNumber != null ? CallState.Offhook : CallState.Idle;

        public static TelephonyManager FromContext(Context context)
        {
            return (TelephonyManager)context.GetSystemService(Context.TelephonyService);
        }
    }
}

namespace Android.Speech
{
    public static class RecognizerIntent
    {
        public const string ActionRecognizeSpeech = "android.speech.action.RECOGNIZE_SPEECH";
        public const string ExtraLanguageModel = "android.speech.extra.LANGUAGE_MODEL";
        public const string LanguageModelFreeForm = "free_form";
        public const string ExtraPrompt = "android.speech.extra.PROMPT";
        public const string ExtraSpeechInputCompleteSilenceLengthMillis = "android.speech.extras.SPEECH_INPUT_COMPLETE_SILENCE_LENGTH_MILLIS";
        public const string ExtraSpeechInputPossiblyCompleteSilenceLengthMillis = "android.speech.extras.SPEECH_INPUT_POSSIBLY_COMPLETE_SILENCE_LENGTH_MILLIS";
        public const string ExtraSpeechInputMinimumLengthMillis = "android.speech.extras.SPEECH_INPUT_MINIMUM_LENGTH_MILLIS";
        public const string ExtraMaxResults = "android.speech.extra.MAX_RESULTS";
        public const string ExtraLanguage = "android.speech.extra.LANGUAGE";
        public const string ExtraResults = "android.speech.extra.RESULTS";
    }
}

namespace Java.Security.Spec
{
    public interface IAlgorithmParameterSpec
    {
    }
}

namespace Java.Security
{
    public interface IKey
    {
        string Algorithm { get; }
    }

    /// <summary>The phone's key store ("AndroidKeyStore"): keys by alias.</summary>
    public partial class KeyStore : Java.Lang.Object
    {
        public interface ILoadStoreParameter
        {
        }

        private KeyStore()
        {
        }

        public static KeyStore GetInstance(string type)
        {
            if (type != "AndroidKeyStore")
                throw new Java.Lang.Throwable("java/security/KeyStoreException", type + " not found");
            return new KeyStore();
        }

        /// <summary>
        /// Does nothing, so this key store answers IsKeyEntry and GetKey whether or not Load was
        /// called, unlike Android, where the key store throws KeyStoreException until it has been
        /// loaded.
        /// </summary>
        public void Load(ILoadStoreParameter param)
        {
        }

        public bool IsKeyEntry(string alias) => Phone.Current.Keys.ContainsKey(alias);

        public IKey GetKey(string alias, char[] password) => Phone.Current.Keys.TryGetValue(alias, out var key) ? key : null;
    }
}

namespace Android.Security.Keystore
{
    [Flags]
    public enum KeyStorePurpose
    {
        Encrypt = 1,
        Decrypt = 2,
    }

    public static class KeyProperties
    {
        public const string KeyAlgorithmAes = "AES";
        public const string BlockModeCbc = "CBC";
        public const string EncryptionPaddingPkcs7 = "PKCS7Padding";
    }

    public sealed partial class KeyGenParameterSpec : Java.Lang.Object, Java.Security.Spec.IAlgorithmParameterSpec
    {
        private KeyGenParameterSpec(string keystoreAlias)
        {
            KeystoreAlias = keystoreAlias;
        }

        public string KeystoreAlias { get; }

        public sealed partial class Builder : Java.Lang.Object
        {
            private readonly string alias;

            /// <summary>
            /// The purposes are dropped here, and the block modes, paddings and authentication
            /// setting given below are ignored, so a key built from this spec carries none of those
            /// limits.
            /// </summary>
            public Builder(string keystoreAlias, KeyStorePurpose purposes)
            {
                alias = keystoreAlias;
            }

            public Builder SetBlockModes(params string[] blockModes) => this;

            public Builder SetEncryptionPaddings(params string[] paddings) => this;

            public Builder SetUserAuthenticationRequired(bool required) => this;

            public KeyGenParameterSpec Build() => new KeyGenParameterSpec(alias);
        }
    }
}

namespace Javax.Crypto
{
    using Android.Security.Keystore;
    using Java.Security;
    using Java.Security.Spec;

    public enum CipherMode
    {
        EncryptMode = 1,
    }

    public interface ISecretKey : IKey
    {
    }

    /// <summary>An AES key.</summary>
    internal sealed class AesKey : ISecretKey
    {
        public string Algorithm => KeyProperties.KeyAlgorithmAes;
    }

    /// <summary>Makes AES keys; with the "AndroidKeyStore" provider the key is kept under the spec's alias.</summary>
    public partial class KeyGenerator : Java.Lang.Object
    {
        private readonly bool keyStore;
        private KeyGenParameterSpec spec;

        private KeyGenerator(bool keyStore)
        {
            this.keyStore = keyStore;
        }

        public static KeyGenerator GetInstance(string algorithm, string provider)
        {
            if (algorithm != KeyProperties.KeyAlgorithmAes)
                throw new Java.Lang.Throwable("java/security/NoSuchAlgorithmException", algorithm);
            return new KeyGenerator(provider == "AndroidKeyStore");
        }

        public void Init(IAlgorithmParameterSpec @params)
        {
            // A spec that is not a KeyGenParameterSpec is dropped without an error, and the key is
            // then not stored, unlike the AndroidKeyStore provider, which throws
            // InvalidAlgorithmParameterException.
            spec = @params as KeyGenParameterSpec;
        }

        public ISecretKey GenerateKey()
        {
            var key = new AesKey();
            if (keyStore && spec != null)
                Phone.Current.Keys[spec.KeystoreAlias] = key;
            return key;
        }
    }

    /// <summary>AES/CBC/PKCS7Padding on an AES key: the cipher a fingerprint scan's crypto object carries.</summary>
    public partial class Cipher : Java.Lang.Object
    {
        private Cipher()
        {
        }

        public static Cipher GetInstance(string transformation)
        {
            if (transformation != KeyProperties.KeyAlgorithmAes + "/" + KeyProperties.BlockModeCbc + "/" + KeyProperties.EncryptionPaddingPkcs7)
                throw new Java.Lang.Throwable("java/security/NoSuchAlgorithmException", transformation);
            return new Cipher();
        }

        public void Init(CipherMode opmode, IKey key)
        {
            // Only the key's type is checked; the key's purposes and its authentication setting
            // are not.
            if (!(key is AesKey))
                throw new Java.Lang.Throwable("java/security/InvalidKeyException", "not an AES key");
        }
    }
}

namespace Android.Support.V4.OS
{
    public partial class CancellationSignal : Java.Lang.Object
    {
        internal event Action Canceled;

        public bool IsCanceled { get; private set; }

        public void Cancel()
        {
            if (IsCanceled)
                return;
            IsCanceled = true;
            Canceled?.Invoke();
        }
    }
}

namespace Android.Support.V4.Hardware.Fingerprint
{
    using Android.OS;
    using Android.Support.V4.OS;
    using Javax.Crypto;

    /// <summary>The phone's fingerprint sensor: whether it has one, whether a finger is enrolled, and scans.</summary>
    public sealed partial class FingerprintManagerCompat : Java.Lang.Object
    {
        public sealed partial class CryptoObject : Java.Lang.Object
        {
            public CryptoObject(Cipher cipher)
            {
                Cipher = cipher;
            }

            public Cipher Cipher { get; }
        }

        public sealed partial class AuthenticationResult : Java.Lang.Object
        {
            internal AuthenticationResult(CryptoObject crypto)
            {
                CryptoObject = crypto;
            }

            public CryptoObject CryptoObject { get; }
        }

        public abstract partial class AuthenticationCallback : Java.Lang.Object
        {
            public virtual void OnAuthenticationError(int errMsgId, Java.Lang.ICharSequence errString)
            {
            }

            public virtual void OnAuthenticationFailed()
            {
            }

            public virtual void OnAuthenticationHelp(int helpMsgId, Java.Lang.ICharSequence helpString)
            {
            }

            public virtual void OnAuthenticationSucceeded(AuthenticationResult result)
            {
            }
        }

        private FingerprintManagerCompat()
        {
        }

        public static FingerprintManagerCompat From(Android.Content.Context context) => new FingerprintManagerCompat();

        public bool IsHardwareDetected => Phone.Current.Fingerprint.HardwarePresent;

        public bool HasEnrolledFingerprints => Phone.Current.Fingerprint.Enrolled.Count > 0;

        /// <summary>The sensor waits for a finger; the answer comes to the callback on the main thread.</summary>
        public void Authenticate(CryptoObject crypto, int flags, CancellationSignal cancel, AuthenticationCallback callback, Handler handler)
        {
            // The flags and the handler are ignored here; Android posts the callbacks to the given
            // handler's thread.
            Phone.Current.Fingerprint.Listen(crypto, cancel, callback);
        }
    }
}

namespace Android.Support.V4.App
{
    /// <summary>The Support Library's activity helpers.</summary>
    public static partial class ActivityCompat
    {
    }
}
