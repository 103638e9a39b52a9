/*
 * Holds an API key as two static SecureStrings, an encrypted value and its key, and hands out the
 * decrypted key or a built-in default when decryption is skipped, fails or yields nothing. A
 * single lazily created AES instance with a 128-bit size, zero padding and a fixed IV serves
 * Encrypt, Decrypt and GenRK, and each of these replaces its key, so they share that state.
 * Encrypt and Decrypt use a padding chain. FixK stretches or cuts the key to 32 bytes, ReturnD
 * strips trailing zeros, SubBSA cuts data into cipher blocks with a 255 marker when the real data
 * ends in 0, and FixD pads ciphertext to 64 bytes. Strings and bytes convert one byte per char,
 * and once the default key is handed out the flag stays set and GetSignatureTo returns null.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using SeldeTec.Tracer;

namespace SeldeTec.FAQ
{
    public static class SecureStorageUtil
    {
        /// <summary>
        /// Becomes true when DefaultAK is read or UseDefaultPublicKey is set to true; nothing in
        /// this class sets it back to false.
        /// </summary>
        private static bool dafaultAKInUse = false;
        /// <summary>
        /// Gates decryption in GetAPIKey: while false, GetAPIKey skips decryption and returns the
        /// default key.
        /// </summary>
        private static bool ib = false;
        /// <summary>
        /// Multiplier on Ds for FixD in Encrypt: 16 * 4 = 64, the minimum length of any ciphertext
        /// Encrypt returns.
        /// </summary>
        private static int bm = 4;
        /// <summary>
        /// -1 marks the cache as unset; Ds fills it on first read.
        /// </summary>
        private static int ds = -1;
        /// <summary>
        /// skk holds the key and skec the encrypted data that Hmac and GetAPIKey pass to Decrypt,
        /// each converted char by char to bytes.
        /// </summary>
        private static SecureString skk = new SecureString();
        private static SecureString skec = new SecureString();
        private static HMAC hmac;
        /// <summary>
        /// AES key size in bits for the shared instance; Ds derives 16 bytes from it.
        /// </summary>
        private static int bitsize = 128;
        private static Aes aesM;
        private static Random randomValue;
        /// <summary>
        /// Fixed 16-byte IV set on the shared Aes and used by every encryptor and decryptor created
        /// here.
        /// </summary>
        private static byte[] IV = new byte[] { 189, 154, 211, 190, 135, 57, 103, 49, 155, 114, 120, 150, 252, 129, 157, 180 };
        private static HMAC Hmac
        {
            get
            {
                // Built once; later changes to skk or skec do not affect the cached HMAC.
                if ( hmac == null )
                {
                    // Decrypted bytes are widened to chars and then UTF-8 encoded, so a byte of
                    // 128 or more yields two key bytes, e.g. 0xE9 becomes C3 A9.
                    byte[] theKey = Encoding.UTF8.GetBytes( BytesToString( Decrypt( StringToBytes( SecureStorageUtil.SecureStringToString( skec ), ENCODING.UTF16 ),
                                                                                    StringToBytes( SecureStorageUtil.SecureStringToString( skk ), ENCODING.UTF16 ) ), ENCODING.UTF16 ) );
                    hmac = new HMACSHA256( theKey );
                }
                return hmac;
            }
        }
        private static Aes Aes
        {
            get
            {
                // Created once and shared; Encrypt and Decrypt overwrite its Key, and assigning
                // FixK's 32-byte key changes KeySize to 256.
                if ( aesM == null )
                {
                    aesM = Aes.Create();
                    aesM.KeySize = bitsize;
                    aesM.Padding = PaddingMode.Zeros;
                    aesM.IV = IV;
                }
                return aesM;
            }
        }
        private static int Ds
        {
            get
            {
                // 128 / 8 = 16 bytes, the AES block length.
                if ( ds < 0 )
                    ds = bitsize / 8;
                return ds;
            }
        }
        private static byte EmptyByte
        {
            get { return 0; }
        }
        private static Char[] DefaultAK
        {
            // Reading this getter sets dafaultAKInUse, so from then on GetAPIKey stops decrypting
            // and GetSignatureTo returns null.
            get { Char[] k = new Char[] { 'K', 'E', 'Y', '0' }; dafaultAKInUse = true; return k; }
        }

        public static SecureString GetAPIKey()
        {
            SecureString ss = new SecureString();
            // Any exception from decryption is swallowed below, leaving ss empty so the default
            // key is used.
            if ( !dafaultAKInUse )
                try
                {
                    if ( ib )
                    {
                        Byte[] bs = Decrypt( StringToBytes( SecureStorageUtil.SecureStringToString( skec ), ENCODING.UTF16 ),
                                             StringToBytes( SecureStorageUtil.SecureStringToString( skk ), ENCODING.UTF16 ) );
                        // FRD drops every zero byte, so data like [65,0,66,0] becomes [65,66]
                        // before each byte is appended as a char.
                        bs = FRD( bs );
                        foreach ( Byte b in bs )
                        {
                            Char c = (Char)b;
                            ss.AppendChar( c );
                        }
                    }
                }
                catch ( Exception ) { }

            // Reached when decryption was skipped, failed or left only zeros; appending DefaultAK
            // also flips the default flag.
            if ( ss.Length == 0 )
                foreach ( Char c in DefaultAK )
                    ss.AppendChar( c );
            return ss;
        }

        public static string GetSignatureTo(string signthis)
        {
            // Returns null instead of a signature once the default key is in use; callers must
            // handle null.
            if ( dafaultAKInUse ) { return null; }
            Byte[] seb = StringToBytes( signthis, ENCODING.UTF8 );
            // The first call builds Hmac by decrypting skec; an exception there propagates, unlike
            // in GetAPIKey.
            Byte[] lhash = Hmac.ComputeHash( seb );
            return System.Convert.ToBase64String( lhash );
        }

        /// <summary>
        /// Independent of the stored key: HMAC-SHA256 with a Base64-decoded key over the UTF-8
        /// text, returned as Base64 of the 32-byte hash (44 chars); a non-Base64 keystr throws
        /// FormatException.
        /// </summary>
        public static string CreateSignature(string signthis, string keystr)
        {
            Byte[] k = System.Convert.FromBase64String( keystr );
            HMACSHA256 hs = new HMACSHA256( k );
            byte[] kab = System.Text.Encoding.UTF8.GetBytes( signthis );
            Byte[] lhash = hs.ComputeHash( kab );
            return System.Convert.ToBase64String( lhash );
        }

        public static bool UseDefaultPublicKey
        {
            get
            {
                return dafaultAKInUse;
            }
            // Only a change from false to true takes effect; assigning false is ignored.
            set
            {
                // we cannot switch from Public key to Generic.
                if ( !dafaultAKInUse )
                {
                    if ( value ) { dafaultAKInUse = value; } // switch from Private Default => Public;
                }
            }
        }

        public static string SecureStringToString(SecureString value)
        {
            IntPtr valuePtr = IntPtr.Zero;
            try
            {
                // Copies the characters into unmanaged memory; the finally block zeroes and frees
                // that buffer even if reading fails.
                valuePtr = Marshal.SecureStringToGlobalAllocUnicode( value );
                return Marshal.PtrToStringUni( valuePtr );
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode( valuePtr );
            }
        }

        /// <summary>
        /// UTF16 here means one char per byte: each byte 0-255 becomes the char with that code,
        /// e.g. 233 becomes 'é'; UTF8 decodes real UTF-8.
        /// </summary>
        public static String BytesToString(Byte[] bs, ENCODING ec = ENCODING.UTF16)
        {
            String s = String.Empty;
            switch ( ec )
            {
                case ENCODING.UTF16 :
                    foreach ( var bch in bs )
                        s += (Char)bch;
                    break;
                case ENCODING.UTF8 :
                    s = System.Text.Encoding.UTF8.GetString( bs );
                    break;
                default:
                    break;
            }
            return s;
        }

        public static Byte[] StringToBytes(String str, ENCODING ec = ENCODING.UTF16)
        {
            // Sized for the one-byte-per-char case; the UTF8 branch replaces it with a new array
            // whose length can differ.
            Byte[] bs = new Byte[str.Length];
            switch ( ec )
            {
                case ENCODING.UTF16 :
                    for ( int i = 0; i < str.Length; i++ ) // each char has exactly 16 bits => 8 bits not suficient;
                        bs[i] = (Byte)str[i];
                    break;
                case ENCODING.UTF8 :
                    bs = System.Text.Encoding.UTF8.GetBytes( str.ToCharArray() );
                    break;
                default:
                    break;
            }
            return bs;
        }

        public static void GenRK(out String str, int len = 0)
        {
            Byte[] bs;
            SecureStorageUtil.GenRK( out bs, len );
            // Each key byte becomes one char through BytesToString, giving char codes of 31-126 or
            // 161-255.
            str = SecureStorageUtil.BytesToString( bs );
        }

        public static void GenRK(out Byte[] bytes, int len = 0)
        {
            // len is in bits, such as 128, 192 or 256, and temporarily overrides the shared key
            // size; osz is the size left by the last key assignment, not necessarily bitsize.
            int osz = Aes.KeySize;
            if ( len > 0 )
                Aes.KeySize = len;
            Aes.GenerateKey();
            bytes = Aes.Key;
            // Regenerates until every byte lies in 31-126 or 161-255, which is 191 of 256 values;
            // a 16-byte key passes with probability about 0.009, about 108 attempts on average,
            // and a 32-byte key needs about 11,700.
            while ( Array.Exists( bytes, b => ( b < 31 || ( b >= 127 && b <= 160 ) ) ) ) // remove all control characters from set;
            {
                Aes.GenerateKey();
                bytes = Aes.Key;
            }
            if ( len > 0 )
                Aes.KeySize = osz; // reset any changes on the object;
        }

        /// <summary>
        /// fix k to match right size; repeats k if it is shorter, takes the first bytes if it is longer;
        /// Bits Bytes
        /// 128, 16
        /// 192, 24
        /// 256, 32
        /// </summary>
        /// <param name="k"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static Byte[] FixK(Byte[] k, int len = 0)
        {
            int leni;
            // With no len the target is Ds * 2 = 32 bytes, so Encrypt and Decrypt always key AES
            // with 256 bits.
            if ( len > 0 )
                leni = len;
            else
                leni = Ds * 2;

            if ( leni > k.Length )
            {
                Byte[] nk = new Byte[leni];
                for ( int i = 0; i < leni; i++ )
                {
                    int j = i;
                    // Subtracts k.Length until j is a valid index, i.e. j = i mod k.Length; for a
                    // 5-byte k, nk[7] = k[2] and nk[12] = k[2].
                    for ( ; j >= k.Length; j -= k.Length ) ;
                    nk[i] = k[j];
                }
                k = nk;
            }
            else
            {
                // When k is at least leni long, only its first leni bytes are copied, e.g. 40
                // bytes become the first 32.
                Byte[] nk = new Byte[leni];
                for ( int i = 0; i < leni; i++ )
                    nk[i] = k[i];
                k = nk;
            }
            return k;
        }

        /// <summary>
        /// appends d to size sv (=short value), which must be equal (<=) to N*Ds, where N is int, Ds is int(BytesSize = m/8);
        /// </summary>
        /// <param name="d"></param>
        /// <param name="sv"></param>
        /// <returns></returns>
        private static Byte[] FixD(Byte[] d, int sv)
        {
            // Data already sv long or longer is returned unchanged. Otherwise it is padded with
            // zeros, and if it ends in 0 the first padding byte is 255 so ReturnD keeps that real
            // zero: 16 bytes ending in 0 with sv 64 give byte 16 = 255 and bytes 17-63 = 0.
            if ( sv > d.Length )
            {
                Byte[] nd = new Byte[sv];
                for ( int i = 0; i < d.Length; i++ )
                    nd[i] = d[i];
                for ( int i = d.Length; i < sv; i++ )
                    nd[i] = SecureStorageUtil.EmptyByte;
                if ( d.Length > 0 && d[d.Length - 1] == 0 ) nd[d.Length] = (Byte)255;
                d = nd;
            }
            return d;
        }

        /// <summary>
        /// strip trailing 0 in d
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        private static Byte[] ReturnD(Byte[] d)
        {
            int from = d.Length;
            // Walks back over trailing zeros; an empty or all-zero array yields an empty result.
            for ( ; from > 0 && d[from - 1] == SecureStorageUtil.EmptyByte; from-- ) ;
            if ( from == 0 ) return new Byte[0];
            // A 255 right after a 0 is taken as the padding marker: it is dropped and the zero
            // kept, e.g. [7,0,255,0,0] becomes [7,0].
            if ( from > 1 && d[from - 1] == 255 && d[from - 2] == SecureStorageUtil.EmptyByte ) from--;
            else
            {
                // Otherwise, if every odd index below from is 0, one stripped zero is restored to
                // complete a byte pair: [65,0,66,0,0,0] becomes [65,0,66,0] and [7,0,0] becomes
                // [7,0].
                bool odd = true;
                for ( int j = 1; j < from; j += 2 )
                    if ( d[j] != 0 )
                    {
                        odd = false;
                        break;
                    }
                if ( odd ) from++;
            }

            // If nothing was stripped, from can exceed the length and d is returned as is.
            if ( from < d.Length )
            {
                Byte[] nd = new Byte[from];
                for ( int i = 0; i < nd.Length; i++ )
                {
                    nd[i] = d[i];
                }
                d = nd;
            }
            return d;
        }

        /// <summary>
        /// splits byte array into subarrays of lenx
        /// </summary>
        /// <param name="bs"></param>
        /// <param name="lenx"></param>
        /// <returns></returns>
        private static byte[][] SubBSA(byte[] bs, int lenx)
        {
            if ( bs.Length == 0 )
                return new byte[0][];
            // Ceiling division: 20 bytes with lenx 16 give n = 2, the second block holding 4 data
            // bytes then 12 padding bytes.
            int n = ( bs.Length + lenx - 1 ) / lenx;
            byte[][] sbs = new byte[n][];
            int from = 0;
            bool done = false;
            for ( int i = 0; i < n; i++ )
            {
                sbs[i] = new byte[lenx];
                for ( int j = 0; j < lenx; j++ )
                {
                    if ( from < bs.Length )
                        sbs[i][j] = bs[from];
                    else if ( !done )
                    {
                        // Only the first padding slot can be 255, set when the data ends in 0, so
                        // ReturnD can remove the padding but keep the real zero; exact multiples
                        // of lenx get no padding.
                        if ( bs[bs.Length - 1] == SecureStorageUtil.EmptyByte )
                            sbs[i][j] = 255;
                        else
                            sbs[i][j] = SecureStorageUtil.EmptyByte;
                        done = true;
                    }
                    else
                        sbs[i][j] = SecureStorageUtil.EmptyByte;

                    from++;
                }
            }
            return sbs;
        }

        /// <summary>
        /// The key is stretched to 32 bytes and the input's trailing zeros are stripped. The data
        /// is then cut into 16-byte blocks, each block is encrypted in order, and the result is
        /// padded to at least 64 bytes; Decrypt applies the matching steps in reverse.
        /// </summary>
        public static byte[] Encrypt(byte[] bytes, byte[] k)
        {
            // fix k to right size
            k = FixK( k );

            // split bytes into tet arrays of the same size  (tetrad must have inSize)
            bytes = ReturnD( bytes );
            // Also sets the shared key, so its KeySize becomes 256 for later calls such as GenRK.
            Aes.Key = k;
            ICryptoTransform eCT = Aes.CreateEncryptor( k, Aes.IV );
            var tbs = SubBSA( bytes, eCT.InputBlockSize );

            // n arrays
            byte[] edata = new byte[eCT.OutputBlockSize * tbs.Length];
            int edindex = 0;
            // All blocks pass through one transform in sequence, so with the default CBC mode each
            // block chains from the previous one.
            foreach ( var tbsed in tbs )
            {
                eCT.TransformBlock( tbsed, 0, eCT.InputBlockSize, edata, edindex * eCT.OutputBlockSize );
                edindex++;
            }
            edata = FixD( edata, SecureStorageUtil.Ds * SecureStorageUtil.bm );
            return edata;
        }

        /// <summary>
        /// ReturnD strips FixD's padding and the rest is cut into 16-byte blocks and decrypted. A
        /// final ReturnD then drops SubBSA's padding and its 255 marker.
        /// </summary>
        public static Byte[] Decrypt(Byte[] cryptedbytes, Byte[] k)
        {
            k = FixK( k );
            Aes.Key = k;
            // This encryptor is only read for its block sizes; decryption uses df below.
            ICryptoTransform t = Aes.CreateEncryptor();

            // crytedbytes must have arrays sizes = t.OutputBlockSize (split in parts of ...) 
            cryptedbytes = ReturnD( cryptedbytes );
            ICryptoTransform df = Aes.CreateDecryptor( k, Aes.IV );
            var tbs = SubBSA( cryptedbytes, t.OutputBlockSize );

            // n arrays
            byte[] edata = new byte[t.InputBlockSize * tbs.Length];
            int edindex = 0;
            foreach ( var tbsed in tbs )
            {
                df.TransformBlock( tbsed, 0, t.OutputBlockSize, edata, edindex * t.InputBlockSize );
                edindex++;
            }
            edata = ReturnD( edata );
            return edata;
        }

        private static byte[] FRD(byte[] bs)
        {
            // Removes every zero byte anywhere in the array, not only trailing ones.
            return bs.Where( b => ( b != 0 ) ).ToArray();
        }
    }
}
