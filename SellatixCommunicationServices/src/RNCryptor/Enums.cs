namespace RNCryptor
{
    /// <summary>
    /// Different schema version 0-3
    /// </summary>
    public enum Schema : short
    {
        /// <summary>
        /// Values start at 0, so V3 is 3. Inserting or reordering members shifts their numbers.
        /// </summary>
        V0,
        V1,
        V2,
        V3
    }

    /// <summary>
    /// The Pseudo Random Function (PRF) used to generate a scalar value from an input value.
    /// RNCryptor v2 uses PBKDF2-SHA1
    /// </summary>
    public enum Pbkdf2Prf : short
    {
        SHA1
    }

    /// <summary>
    /// The algorithm used to encrypt and decrypt the cyphertext.
    /// </summary>
    public enum Algorithm : short
    {
        AES
    }

    /// <summary>
    /// The block mode used to encrypt and decrypt the cyphertext.
    /// </summary>
    public enum AesMode : short
    {
        /// <summary>
        /// The declared order makes CTR 0 and CBC 1. Reordering changes both values.
        /// </summary>
        CTR,
        CBC
    }

    /// <summary>
    /// The algorithm used to create the HMAC.
    /// </summary>
    public enum HmacAlgorithm : short
    {
        /// <summary>
        /// SHA1 is 0 and SHA256 is 1, following the declared order.
        /// </summary>
        SHA1,
        SHA256
    }

    /// <summary>
    /// other options for decryption such as 'useNoPadding' &amp; 'useNoPassword'
    /// <code>
    /// options = 0: use default
    /// options = 1: use no padding
    /// </code>
    /// </summary>
    public enum Options : short
    {
        /// <summary>
        /// V0 is 0 (default) and V1 is 1 (no padding), matching the numeric options listed above.
        /// </summary>
        V0,
        V1
    }
}
