using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;


public class Encryption
{
 private static byte[] rijnKey = System.Text.Encoding.UTF8.GetBytes("KEY_PLACEHOLDER_");
 private static byte[] rijnIV = System.Text.Encoding.UTF8.GetBytes("IV_PLACEHOLDER_IV_PLACEHOLDER_IV");

public static string EncryptIt(string s)
{
    string EncryptData;

    RijndaelManaged rijn = new RijndaelManaged();
    rijn.Mode = CipherMode.CBC;
    rijn.Padding = PaddingMode.PKCS7;
    rijn.BlockSize = 256;

    //MemoryStream 객체 선언, 할당
    using (MemoryStream MemStream = new MemoryStream())
    {
        //CryptoStream 객체 선언, 할당 이때 CryptoStreamMode는 Write이다 즉 위에서 생성한 MemoryStream에
        //데이터를 쓰겠다는 의미이다 이때 CryptoStream 생성자의 인자는 (메모리스트림, 암호변환자, Read/Write)
        using (ICryptoTransform encryptor = rijn.CreateEncryptor(rijnKey, rijnIV))
        using (CryptoStream cs = new CryptoStream(MemStream, encryptor, CryptoStreamMode.Write))
        {
            //StreamWriter쓰기 전용 스트림 작성
            using (StreamWriter sw = new StreamWriter(cs)) //"cs" is disposed by "sw"
            {
                //만들어 놓은 데이터를 메모리 스트림에 쓰겠다.
                sw.Write(s);
            }
        }
        //메모리 스트림에 쓰여진 데이터를 Byte 배열의 형태로 가져온다.
        EncryptData = Convert.ToBase64String(MemStream.ToArray());
    }

    //자원 반환 clean up 과정
    rijn.Clear();

    //데이터를 반환한다.
    return EncryptData;
    }

    public static string DecryptIt(string s)
    {
        string DecryptData;

        RijndaelManaged rijn = new RijndaelManaged();
        rijn.Mode = CipherMode.CBC;
        rijn.Padding = PaddingMode.PKCS7;
        rijn.BlockSize = 256;

        //MemoryStrieam 생성자의 첫번째 인자에 Base64 형태로 변환된 암호화된 데이터를 넣어주고 Byte배열로 반환한다.
        using (MemoryStream MemStream = new MemoryStream(Convert.FromBase64String(s)))
        {
            using (ICryptoTransform decryptor = rijn.CreateDecryptor(rijnKey, rijnIV))
            using (CryptoStream cs = new CryptoStream(MemStream, decryptor, CryptoStreamMode.Read))
            {
                using (StreamReader sr = new StreamReader(cs))
                {
                    DecryptData = sr.ReadToEnd();
                }
            }
        }

        rijn.Clear();

        return DecryptData;
    }
}
