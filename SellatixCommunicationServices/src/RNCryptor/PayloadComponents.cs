namespace RNCryptor
{
    /// <summary>
    /// Description of each of the encrypted data components
    /// </summary>
    public struct PayloadComponents
    {
        /// <summary>
        /// Header value `3` right now we only support up to schema
        /// version 3.  
        /// </summary>
        public byte[] schema;

        /// <summary>
        /// Bit flag for options for decryption such as 'useNoPadding' &amp;
        /// 'useNoPassword'. 
        /// 
        /// <br /><br /><code>
        /// options = 0: use default
        /// options = 1: use no padding
        /// </code>
        /// </summary>
        public byte[] options;

        /// <summary>
        /// (optional) Header values used to generate expanded password.
        /// </summary>
        public byte[] salt;

        /// <summary>
        /// (optional) Header values used to generate expanded password used for HMAC.
        /// </summary>
        public byte[] hmacSalt;

        /// <summary>
        /// (optional) Header values used to for the encryption initialization vector (IV).
        /// </summary>
        public byte[] iv;

        /// <summary>
        /// The number of bytes preceeding the ciphertext.
        /// </summary>
        public int headerLength;

        /// <summary>
        /// A hash base code authentication(HMAC for short) value is a signature or a seal. 
        /// </summary>
        public byte[] hmac;

        /// <summary>
        /// The encrypted payload to be decrypted
        /// </summary>
        public byte[] ciphertext;
    }
}
