using Android.Security.Keystore;
using Java.Security;
using Javax.Crypto;
using static Android.Support.V4.Hardware.Fingerprint.FingerprintManagerCompat;

namespace Cylavia.CC.EMF.Framework.CustomControls.Droid.Dependency
{
    /// <summary>
    /// Builds the crypto object a fingerprint scan unlocks: a cipher on the AES key kept in the
    /// Android key store under the key name, made on first use and usable only after the user
    /// authenticates.
    /// </summary>
    public class CryptoObjectHelper
    {
        private const string KeyStoreName = "AndroidKeyStore";
        private const string Transformation = KeyProperties.KeyAlgorithmAes + "/" + KeyProperties.BlockModeCbc + "/" + KeyProperties.EncryptionPaddingPkcs7;

        private readonly string keyName;
        private readonly KeyStore keyStore;

        public CryptoObjectHelper(string keyName)
        {
            this.keyName = keyName;
            keyStore = KeyStore.GetInstance(KeyStoreName);
            keyStore.Load(null);
        }

        public CryptoObject BuildCryptoObject()
        {
            Cipher cipher = Cipher.GetInstance(Transformation);
            cipher.Init(CipherMode.EncryptMode, GetKey());
            return new CryptoObject(cipher);
        }

        private IKey GetKey()
        {
            if (!keyStore.IsKeyEntry(keyName))
            {
                KeyGenerator keyGenerator = KeyGenerator.GetInstance(KeyProperties.KeyAlgorithmAes, KeyStoreName);
                keyGenerator.Init(new KeyGenParameterSpec.Builder(keyName, KeyStorePurpose.Encrypt | KeyStorePurpose.Decrypt)
                    .SetBlockModes(KeyProperties.BlockModeCbc)
                    .SetEncryptionPaddings(KeyProperties.EncryptionPaddingPkcs7)
                    .SetUserAuthenticationRequired(true)
                    .Build());
                keyGenerator.GenerateKey();
            }
            return keyStore.GetKey(keyName, null);
        }
    }
}
