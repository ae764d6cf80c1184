namespace RNCryptor
{
    /// <summary>
    /// This is a mutable struct holding arrays, so copies share the same byte arrays.
    /// </summary>
    public struct PayloadComponents
    {
        public byte[] schema;
        public byte[] options;
        public byte[] salt;
        public byte[] hmacSalt;
        public byte[] iv;
        public int headerLength;
        public byte[] hmac;
        public byte[] ciphertext;
    }
}
