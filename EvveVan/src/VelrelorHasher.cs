/*
 * Computes a lowercase hexadecimal digest of a file's contents with MD5, SHA-1 or SHA-512. The
 * file is read through a stream that is closed even when hashing throws.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace EvveVan
{
   public static class VelrelorHasher
   {
      public static string HashFile( string filePath, VelrelorHashTypes typeIn )
      {
         System.Security.Cryptography.HashAlgorithm hasher = null;
         System.IO.FileStream fs = null;
         string hash;
         try
         {
            // FileMode.Open requires the file to exist; otherwise the constructor throws and no
            // hash is returned.
            fs = new FileStream(filePath, FileMode.Open);
            switch( typeIn )
            {
               case VelrelorHashTypes.MD5:
               // Any enum value not matched by another case falls through to MD5.
               default:
                  hasher = MD5.Create();
                  break;
               case VelrelorHashTypes.SHA1:
                  hasher = System.Security.Cryptography.SHA1.Create();
                  break;
               case VelrelorHashTypes.SHA512:
                  hasher = System.Security.Cryptography.SHA512.Create();
                  break;

            }
            hash = MakeHashString(hasher.ComputeHash(fs));
         }
         finally
         {
            if( fs != null )
            {
               fs.Close();
            }
         }
         return hash;
      }
      private static string MakeHashString(byte[] hash)
      {
         string strBuff = "";
         foreach (byte val in hash)
         {
            // Each byte becomes exactly two hex digits, so 10 becomes "0a". An MD5 digest
            // therefore yields 32 characters and SHA-512 yields 128.
            strBuff += val.ToString("X2").ToLower();
         }
         return strBuff;
      }
   }
}
