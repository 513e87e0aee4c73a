/*
 * Scores how alike two strings or two Infolet records are, scores keyword hits, flattens an HTML
 * document's text with link targets written inline, and DES-encrypts strings to hex and back.
 * Similarity(Infolet) blends three string Similarity scores, each built from a length ratio, a
 * word-count ratio and the longest common subsequence from lcs_length2. Search(string[], Infolet)
 * blends three keyword-hit fractions. The encryption overloads without a key argument all route
 * through Encrypt/Decrypt(string, string) with one built-in key, so text encrypted by one overload
 * can be decrypted by any other.
 */
using System;
using System.IO;
using mshtml;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Text;

namespace Sollanor.CallaDex {
	public class Algorithms {
		/// <summary>
		/// Counts words as spaces plus one: "a b c" finds spaces at 1 and 3, then -1, giving 3. An
		/// empty or space-free string gives 1, so the result is never zero, and each space in a run
		/// counts as a word break.
		/// </summary>
		static int WordCount(string s) {
			int pos = 0;
			int cnt = 0;
			int npos;

			do {
				npos = s.IndexOf(" ", pos);
				pos = npos + 1;
				cnt++;
			} while (npos != -1);

			return cnt;
		}
		
		/// <summary>
		/// Recursive longest-common-subsequence length: equal first characters add one, otherwise
		/// the better of dropping either first character.
		/// </summary>
		static int lcs_length(string a, string b) {
			if (a == "" || b == "")
				return 0;
			else if (a[0] == b[0])
				return 1 + lcs_length(a.Substring(1), b.Substring(1));
			else
				return max(lcs_length(a.Substring(1), b),
							lcs_length(a, b.Substring(1)));
		}

		static int max(int a, int b) {
			if (a < b)
				return b;
			return a;
		}

		/// <summary>
		/// LCS length computed bottom-up with two rows. L holds the results for the suffix of X
		/// after i, and C is filled for the suffix from i, from j = n down to 0, so C[j + 1]
		/// already belongs to the current row. Both arrays are sized max(m, n) + 1, which covers
		/// index n. Example: X = "ab", Y = "b" gives 1.
		/// </summary>
		static int lcs_length2(string X, string Y) {
			int m = X.Length;
			int n = Y.Length;

			int[] C = new int[max(m, n) + 1];
			int[] L = new int[max(m, n) + 1];

			for (int i = m; i >= 0; --i) {
				for (int j = n; j >= 0; --j) {
					// Positions past either end compare an empty suffix, whose LCS is 0.
					if (i == X.Length || j == Y.Length)
						C[j] = 0;
					else if (X[i] == Y[j])
						C[j] = 1 + L[j + 1];
					else
						C[j] = max(L[j], C[j + 1]);
				}
				// The finished row becomes the next row for i - 1; copying keeps C and L as
				// separate arrays.
				C.CopyTo(L, 0);
			}
			// After the i = 0 pass, C[0] is the LCS of the whole strings.
			return C[0];
		}
		

		/// <summary>
		/// Product of three ratios in 0..1: shorter over longer length, fewer over more words, and
		/// LCS over longer length. "cat" vs "cats" gives 3/4 * 1/1 * 3/4 = 0.5625; identical
		/// strings give 1.
		/// </summary>
		public static double Similarity(string text1, string text2) {
			double lcs = lcs_length2(text1, text2);

			int t1l, t2l, t1w, t2w;

			t1l = text1.Length;
			t2l = text2.Length;
			t1w = WordCount(text1);
			t2w = WordCount(text2);

			// The cast on the first operand makes the left-to-right chain floating-point
			// throughout, so no step truncates to an integer.
			double sim = (double)min(t1l, t2l) / (double)max(t1l, t2l)
				* min(t1w, t2w) / max(t1w, t2w)
				* lcs / max(t1l, t2l);

			// Two empty strings make 0/0; one empty string against a non-empty one already gives
			// 0.
			if (Double.IsNaN(sim))
				sim = 0;

			return sim;
		}

		static int abs(int a) {
			if (a < 0)
				return -a;
			return a;
		}

		static int min(int a, int b) {
			if (a < b)
				return a;
			return b;
		}

		/// <summary>
		/// Null titles throw. A null short text or source on either side scores 0.9, both empty
		/// scores 1, and otherwise the string score is used. The weights sum to 0.5 and are
		/// doubled, so the result stays within 0..1. Example: titles 1, short text null 0.9,
		/// sources 1 gives 2 * (0.2 + 0.18 + 0.1) = 0.96.
		/// </summary>
		public static double Similarity(Infolet i1, Infolet i2) {
			if (i1.Title == null || i2.Title == null) {
				throw new Exception("Can not compare infolets with empty titles");
			}
			double titleSim = Similarity(i1.Title, i2.Title);
			double textSim;
			if (i1.ShortText == null || i2.ShortText == null)
				textSim = 0.9;
			else if (i1.ShortText == "" && i2.ShortText == "")
				textSim = 1;
			else
				textSim = Similarity(i1.ShortText, i2.ShortText);

			double sourceSim;
			if (i1.Source == null || i2.Source == null)
				sourceSim = 0.9;
			else if (i1.Source == "" && i2.Source == "")
				sourceSim = 1;
			else
				sourceSim = Similarity(i1.Source, i2.Source);

			double titleWeight = 0.2, textWeight = 0.2, sourceWeight = 0.1;

			double sim = 2 * (titleWeight * titleSim + textWeight * textSim + sourceWeight * sourceSim);

			return sim;
		}

		/// <summary>
		/// Case-insensitive containment by upper-casing both sides; a null text is a miss rather
		/// than an error.
		/// </summary>
		static double Search(string keyword, string text) {
			if (text != null && text.ToUpper().IndexOf(keyword.ToUpper()) >= 0)
				return 1;
			return 0;
		}

		/// <summary>
		/// Fraction of keywords found: 1 of 4 gives 0.25. An empty array divides 0.0 by 0 and
		/// yields NaN.
		/// </summary>
		public static double Search(string[] keywords, string text) {
			double res = 0.0;
			foreach (string keyword in keywords) {
				res += Search(keyword, text);
			}
			return res / keywords.Length;
		}
		/// <summary>
		/// Weights sum to 1. Example: with two keywords, one in the title, both in the short text
		/// and none in the full text, the result is 0.3 * 0.5 + 0.4 * 1 + 0 = 0.55.
		/// </summary>
		public static double Search(string[] keywords, Infolet infolet) {
			double titleMatch = Search(keywords, infolet.Title);
			double shortTextMatch = Search(keywords, infolet.ShortText);
			double fullTextMatch = Search(keywords, infolet.FullText);
			return 0.3 * titleMatch + 0.4 * shortTextMatch + 0.3 * fullTextMatch;
		}

		/// <summary>
		/// Rebuilds the body text with each anchor's href on its own line after the anchor's text.
		/// pos marks how much of the body text is already copied. Each anchor's text is searched
		/// for from pos, so anchor texts must appear in the body text in element order or this
		/// throws.
		/// </summary>
		public static Text GetText(IHTMLDocument2 doc) {
			StringBuilder sb = new StringBuilder();
			int pos = 0;

			foreach (IHTMLElement e in (IHTMLElementCollection)doc.body.all) {
				if (e is IHTMLAnchorElement) {
					IHTMLAnchorElement a = (IHTMLAnchorElement)e;
					if (e.innerText != null) {
						int start = doc.body.innerText.IndexOf(e.innerText, pos);
						if (start == -1)
							throw new Exception("Could not find anchor text.");
						// Copies everything from pos through the end of the anchor text, so the
						// text between links is kept.
						sb.Append(doc.body.innerText.Substring(pos, start - pos + e.innerText.Length));
						sb.Append("\n" + a.href + "\n");
						pos = start + e.innerText.Length;
					}
				}
			}
			// Appends the text after the last link, or the whole body text if no anchor had text.
			sb.Append(doc.body.innerText.Substring(pos));
			return new Text(sb.ToString());
		}

		/// <summary>
		/// DES with the ASCII bytes of sKey used as both key and IV; DES takes a 64-bit key, so
		/// sKey must be 8 ASCII characters or the setter throws. The ciphertext comes back as two
		/// uppercase hex digits per byte.
		/// </summary>
		public static string Encrypt(string pToEncrypt, string sKey)
		{
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();
			//put the string into a byte array
			byte[] inputByteArray = Encoding.UTF8.GetBytes(pToEncrypt);
			//create the keys
			des.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
			des.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
			System.IO.MemoryStream ms = new System.IO.MemoryStream();
			//create the "output stream"
			CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
			cs.Write(inputByteArray, 0, inputByteArray.Length);
			// Writes the padded final block; without it the last partial block would be missing
			// from ms.
			cs.FlushFinalBlock();
			//return the encrypted data as a hex string
			StringBuilder ret = new StringBuilder();
			foreach (byte b in ms.ToArray())
			{
				ret.AppendFormat("{0:X2}", b);
			}
			return ret.ToString();
		}

		/// <summary>
		/// Reverses Encrypt: each pair of hex digits becomes one byte (the halving drops an odd
		/// trailing digit), then DES decrypts with the same key and IV rule and the bytes are
		/// decoded as UTF-8. Non-hex digits make Convert.ToInt32 throw.
		/// </summary>
		public static string Decrypt(string pToDecrypt, string sKey)
		{
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();
			//put the hex string into a byte array
			byte[] inputByteArray = new byte[pToDecrypt.Length/2];
			for (int x = 0; x < pToDecrypt.Length/2; x++)
			{
				int i = (Convert.ToInt32(pToDecrypt.Substring(x*2,2),16));
				inputByteArray[x] = (byte)i;
			}
			//create the keys
			des.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
			des.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
			System.IO.MemoryStream ms = new System.IO.MemoryStream();
			//create the "output stream"
			CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
			cs.Write(inputByteArray, 0, inputByteArray.Length);
			cs.FlushFinalBlock();
			//return the decrypted data into a unicode string
			StringBuilder ret = new StringBuilder();
			char[] c = Encoding.UTF8.GetChars(ms.ToArray());

			ret.Append(c);
			return ret.ToString();
		}

		/// <summary>
		/// Uses the same built-in key as Decrypt(string), so their results round-trip.
		/// </summary>
		public static string Encrypt(string s) {
			string key = "CHANGEME";

			return Encrypt(s, key);
		}

		/// <summary>
		/// A failure on s1 is swallowed and leaves s1 as it was. Failures on s2 to s4 propagate,
		/// and strings already encrypted before the failure stay changed.
		/// </summary>
		public static void Encrypt(ref string s1, ref string s2, ref string s3, ref string s4) {
			string key = "CHANGEME";

			try {
				s1 = Encrypt(s1, key);
			}
			catch {}
			s2 = Encrypt(s2, key);
			s3 = Encrypt(s3, key);
			s4 = Encrypt(s4, key);
		}

		public static string Decrypt(string s) {
			string key = "CHANGEME";
			return Decrypt(s, key);
		}

		/// <summary>
		/// Mirrors the four-string Encrypt: only a failure on s1, such as non-hex input, is
		/// swallowed.
		/// </summary>
		public static void Decrypt(ref string s1, ref string s2, ref string s3, ref string s4) {
			string key = "CHANGEME";

			try {
				s1 = Decrypt(s1, key);
			}
			catch {}
			s2 = Decrypt(s2, key);
			s3 = Decrypt(s3, key);
			s4 = Decrypt(s4, key);
		}
	}
}
