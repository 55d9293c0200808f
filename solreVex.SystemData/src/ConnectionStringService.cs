/*
 * Converts connection strings to and from their stored form. Encrypt turns the text into UTF-8
 * bytes, XORs each byte with a value derived from its position, then encodes the result with
 * CustomEncoding. Decrypt undoes these steps in reverse order. XOR is its own inverse, so one
 * routine serves both directions.
 */
using System;
using System.Text;

using solreVex.Shared; // solreVex.Shared.CustomEncoding

namespace solreVex.SystemData;

internal sealed class ConnectionStringService {

  /// <summary>
  /// 解密连接字符串
  /// 由于字符串中可能包含数据库登录口令，在 appsettings.json
  /// 中存储经过加密的连接字符串
  /// </summary>
  /// <param name="scEncrypted">经过加密并编码的连接字符串</param>
  /// <returns>解密之后的连接字符串</returns>
  private static string Decrypt(string scEncrypted) {
    // Decoding must run before the XOR step, which mirrors the order used in Encrypt.
    return Encoding.UTF8.GetString(
      ObfsConnString(CustomEncoding.Decode(scEncrypted)));
  }

  /// <summary>
  /// 加密连接字符串
  /// </summary>
  /// <param name="scPlain">纯文本形式的连接字符串</param>
  /// <returns>经过加密并编码的连接字符串</returns>
  public static string Encrypt(string scPlain) {
    return CustomEncoding.Encode(ObfsConnString(Encoding.UTF8.GetBytes(scPlain)));
  }

  /// <summary>
  /// 以简单的异或编码混淆连接字符串
  /// </summary>
  /// <param name="buff">字节数组</param>
  private static byte[] ObfsConnString(byte[] buff) {
    try {
      var tbuff = new byte[buff.Length];

      for (var cp = 0; cp < buff.Length; cp++) {
        // For index 5 the key is (5 % 256) ^ (5 % 4) = 5 ^ 1 = 4.
        tbuff[cp] = (byte)(buff[cp] ^ (byte)((cp % 256) ^ (cp % 4)));
      }
      return tbuff;
    }
    catch (Exception) {
      // If any exception occurs, this returns an empty array, so Decrypt then yields an empty
      // string.
      return [];
    }
  }
}
