/*
 * Vigenère-style cipher over a 36-symbol alphabet of lowercase letters and digits. The constructor
 * filters the seed through Desn. Code shifts each alphabet character of TxT forward by the
 * matching seed character's index, and Decode shifts it back. Other characters are copied
 * unchanged and do not use up a key character. The static GetCodeDirty separately builds a random
 * string from THUG's characters.
 */
using UnityEngine;

public class Vigenere
{
    public static string THUG = "z7t7s6D5D1D8Y1z1R0W3F8x4s1I4P4V0k2x3l4U2k6d0V0d7o7o2f5S0p4V5N5S2j6H7H1K1i1f1U1D8B5Y1y1V1a7P3q4k1c7W3u7E3P0w0T5g4I8C2n7S1G6z1x8j5i0l5f0g7V6I5D2F5q5T0b5e2y2e7h6y8U4q1v1j2b0p1y2d3k8F6P1G6O7C6n4q1N5a5E8F7x4G1v5O2b7r6n4a2n3x7C1i2M0d8A8z7h6g3D4O2i7K7Q7B3W4P3N7x5P4A7H0G0M8H4M7X3X3a4x0W7U5E7r2I0p3m7g5X4i8T5A3q8k5x2N4Y3O4n7L4c6";

    public static string GetCodeDirty(int length)
    {

        string result = string.Empty;

        // Each character is drawn independently at random from THUG; a length of zero or less
        // gives an empty string.
        for (int i = 0; i < length; i++)
        {
            result += THUG[Random.Range(0, THUG.Length - 1)];
        }


        return result;
    }

    public string TxT;
    public string seed;
    public string charset = "abcdefghijklmnopqrstuvwxyz0123456789";


    public Vigenere(string TxT, string seed)
    {
        this.seed = Desn(seed);
        this.TxT = TxT;
    }

    public string Code()
    {

        string s = string.Empty;

        string txtMin = TxT.ToLower();

        int i = 0;


        for (int ik = 0; ik < TxT.Length; ik++)
        {
            // i counts only alphabet characters, because it is stepped back for the others. So in
            // "a-b", the key position moves from 0 to 1 across the dash.
            int j = i % seed.Length;

            if (charset.IndexOf(txtMin[ik]) != -1)
            {

                // The two alphabet indices are added and wrapped at 36. Text 'z' (25) with key 'c'
                // (2) gives 27, which is the digit '1'.
                int kk = (charset.IndexOf(txtMin[ik]) + charset.IndexOf(seed[j])) % charset.Length;

                // If the input character is only found in charset after lowercasing, it was
                // uppercase, so the result is uppercased too; a digit result stays a digit.
                s += charset.IndexOf(TxT[ik]) != -1 ? charset[kk] : char.ToUpper(charset[kk]);

                
                
            }
            else
            {
                i--;

                s += TxT[ik];
            }

            i++;
        }

        return s;
    }

    public string Decode()
    {


        string s = string.Empty;

        string txtMin = TxT.ToLower();

        int i = 0;

        for (int ik = 0; ik < txtMin.Length; ik++)
        {
            int j = i % seed.Length;
            if (charset.IndexOf(txtMin[ik]) != -1)
            {
                // Adding 36 once is enough to wrap, since both indices are below 36. '1' (27)
                // minus 'c' (2) gives 25, which is 'z' again.
                int kk = (charset.IndexOf(txtMin[ik]) - charset.IndexOf(seed[j]));

                kk = kk < 0 ? kk + charset.Length : kk;

                s += charset.IndexOf(TxT[ik]) != -1 ? charset[kk] : char.ToUpper(charset[kk]); 
               

            }
            else
            {
                i--;
                s += TxT[ik];
            }
          
            i++;
        }

        return s;
    }



    public string Desn(string a)
    {
        string b = string.Empty;

        for (int i = 0; i < a.Length; i++)
        {
            // A character is kept if it or its lowercase form is in charset; all others are
            // dropped.
            if (charset.IndexOf(a[i]) != -1 || charset.IndexOf(char.ToLower(a[i])) != -1)
            {
                b += a[i];
            }
        }

        return b;

    }



}
