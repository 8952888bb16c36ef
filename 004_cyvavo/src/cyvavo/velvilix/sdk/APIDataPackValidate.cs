/*
 * Signs and checks APIDataPack objects. It MD5-hashes create_dt, openid, host and data, then
 * encrypts the hex text with the static key. Validate rejects packs older than a day or with a
 * mismatched recomputed code.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace cyvavo.velvilix.sdk
{
    public class APIDataPackValidate
    {
        public static string APIDataPackEncryptKey;

        private string DES加密传输工具(string str)
        {
            if (string.IsNullOrEmpty(str)) return null;
            //根据传入的密钥,和加密算法的向量,创建加密对象
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            var des = new RijndaelManaged();
            // The key is the UTF-8 bytes of APIDataPackEncryptKey. These must come to 16, 24 or 32
            // bytes, or setting Key throws.
            des.Key = Encoding.UTF8.GetBytes(APIDataPackEncryptKey);
            //设置工作模式为ECB(电子密码本模式)  
            //这种做法的优势是并行能力: 即可以同时加密或解密多个分组, 但是有同样原文分组得到的密文分组就一样, 所以有可能被模式化的攻击所利用.
            des.Mode = CipherMode.ECB;
            des.Padding = PaddingMode.PKCS7;

            //创建加密对象
            var encry = des.CreateEncryptor();
            //像加密对象传入明文,并接受返回的加密之后的数据
            byte[] bytesBack = encry.TransformFinalBlock(bytes, 0, bytes.Length);
            // With a fixed key in ECB mode, equal input always gives equal Base64 text, which
            // Validate's comparison relies on.
            return Convert.ToBase64String(bytesBack, 0, bytesBack.Length);
        }


        public int Date2TimeSpan(DateTime dt)
        {
            DateTime time = new DateTime(1970, 1, 1);
            // Whole seconds since 1970-01-01 from the raw tick value, with no time-zone
            // conversion. For example, 1970-01-02 00:00 gives 86400.
            return (int)((dt.Ticks - time.Ticks) / 10000000);
        }

        public bool Validate(APIDataPack pack)
        {
            pack.status = APIStateCode.Success;

            // A pack expires after 86400 seconds: a create_dt of 1000 fails once now reaches
            // 87401.
            if (pack.create_dt + 60 * 60 * 24 < Date2TimeSpan(DateTime.Now))//接口请求时间有效性检验
            {
                pack.status = APIStateCode.AuthPackIsExpired;
                return false;
            }
            if (pack.code != CreateCode(pack))//验证签名是否有效
            {
                pack.status = APIStateCode.AuthPackIsNotValidate;
                return false;
            }
            return true;
        }

        public string CreateCode(APIDataPack pack)
        {
            String UID = (pack.create_dt + pack.openid + pack.host + pack.data).ToString();
            MD5 md5 = MD5.Create();

            // BitConverter gives uppercase hex pairs joined by dashes, and that text, not the raw
            // hash, is what gets encrypted.
            var str = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(UID)));
            return DES加密传输工具(str);
        }
    }
}
