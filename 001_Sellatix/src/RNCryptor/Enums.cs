namespace RNCryptor
{
    /// <summary>
    /// All enums use short with explicit values. Renumbering changes the meaning of any stored or
    /// compared value.
    /// </summary>
    public enum AesMode : short
    {
        CTR = 0,
        CBC = 1,
    }

    public enum Algorithm : short
    {
        AES = 0,
    }

    public enum HmacAlgorithm : short
    {
        SHA1 = 0,
        SHA256 = 1,
    }

    public enum Options : short
    {
        V0 = 0,
        V1 = 1,
    }

    public enum Pbkdf2Prf : short
    {
        SHA1 = 0,
    }

    public enum Schema : short
    {
        V0 = 0,
        V1 = 1,
        V2 = 2,
        V3 = 3,
    }
}
