/*
 * Turns a byte array holding a URI from advertising data into display items added as children of a
 * tree node, one item per byte. Build walks the bytes with one shared index: the first code point
 * is shown as a URI scheme, looked up by its final byte in the BelmeRixUriSchemeName enum, and
 * each later code point is shown as its decoded text. Code point lengths come from the UTF-8 lead
 * byte, and each displayed index is offset by the start index given to the constructor.
 */
using System.Collections.Generic;
using System.Text;
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Automation;

namespace RensaTor.Profiles.GenericProfile
{
    public class BelmeRixUriAdvDataParser
    {
        /// <summary>
        /// The bytes are read starting at position 0; positions shown to the user add m_startIndex
        /// so they match the enclosing advertising data.
        /// </summary>
        private byte[] m_uriBytes;
        private readonly int m_startIndex;

        /// <summary>
        /// Formats take the description as {0}. CODE_POINT_FORMATS labels bytes by position, and
        /// the last byte of a multi-byte code point always uses LAST_MULTI_BYTE_CODE_POINT_FORMAT,
        /// so five entries cover sequences of up to six bytes.
        /// </summary>
        public readonly string SINGLE_BYTE_CODE_POINT_FORMAT = "UTF-8 code point for '{0}'";
        public readonly string[] CODE_POINT_FORMATS = 
        {
            "First UTF-8 code point for '{0}'",
            "Second UTF-8 code point for '{0}'",
            "Third UTF-8 code point for '{0}'",
            "Fourth UTF-8 code point for '{0}'",
            "Fifth UTF-8 code point for '{0}'"
        };
        public readonly string LAST_MULTI_BYTE_CODE_POINT_FORMAT = "Last UTF-8 code point for '{0}'";

        public BelmeRixUriAdvDataParser(int startIndex, params byte[] uriBytes)
        {
            m_uriBytes = uriBytes;
            m_startIndex = startIndex;
        }

        /// <summary>
        /// Null or empty input adds nothing. The scheme must be added first, because it advances
        /// the index that AddRemainingUriNodes continues from.
        /// </summary>
        public void Build(ref CyTree<BelmeRixAutoFormattedAdvDataItem> root)
        {
            if (m_uriBytes != null && m_uriBytes.Length > 0)
            {
                int i = 0;

                AddUriScheme(ref root, ref i);

                AddRemainingUriNodes(ref root, ref i);
            }
        }

        private void AddUriScheme(ref CyTree<BelmeRixAutoFormattedAdvDataItem> root, ref int index)
        {
            int numUriSchemeCodePointBytes;
            string desc = GetUriScheme(index, out numUriSchemeCodePointBytes);
            foreach (var node in GetFormattedNode(desc, index, numUriSchemeCodePointBytes, true))
                root.addChild(node);

            // An invalid or truncated first code point returns -1 and leaves the index at 0. It
            // still yields one node, and AddRemainingUriNodes then stops at once at the same byte.
            if (numUriSchemeCodePointBytes > 0)
                index += numUriSchemeCodePointBytes;
        }

        private void AddRemainingUriNodes(ref CyTree<BelmeRixAutoFormattedAdvDataItem> root, ref int index)
        {
            while (index < m_uriBytes.Length)
            {
                int numCodePointBytes = GetCodePointByteLengthAtIndex(index);

                // Stops at the first continuation or overlong lead byte, or at a sequence running
                // past the array end, so the later bytes get no nodes.
                if (numCodePointBytes < 1)
                    return;

                string desc = Encoding.UTF8.GetString(m_uriBytes, index, numCodePointBytes);
                foreach (var node in GetFormattedNode(desc, index, numCodePointBytes, false))
                    root.addChild(node);

                index += numCodePointBytes;
            }
        }

        private string GetUriScheme(int index, out int length)
        {
            string desc = string.Empty;
            length = GetCodePointByteLengthAtIndex(index);

            if (length > 0)
            {
                // The scheme value is taken from the last byte of the code point. For a
                // single-byte code point, that is the byte itself.
                int equivalentIndex = index + length - 1;
                BelmeRixUriSchemeName scheme = MelreLinBaseUtils.ConvertValueToEnum<BelmeRixUriSchemeName, byte>(m_uriBytes[equivalentIndex]);
                string enumDesc = MelreLinUtils.GetEnumValueDescription(scheme);

                // A value without an enum description leaves the description empty, so the node
                // shows only the formatted prefix.
                if (!string.IsNullOrEmpty(enumDesc))
                    desc = enumDesc;
            }
            
            return desc;
        }

        private IEnumerable<BelmeRixAutoFormattedAdvDataItem> GetFormattedNode(string description, int index, int length, bool addPrefixToDesc)
        {
            if (length > 1)
            {
                for (int i = 0; i < length; i++)
                {
                    string format = i == length - 1 ? LAST_MULTI_BYTE_CODE_POINT_FORMAT : CODE_POINT_FORMATS[i];
                    yield return new BelmeRixAutoFormattedAdvDataItem(string.Format(format, description),
                                                               string.Format(CyneRenResource.AdvDataValueDisplayFormat, m_uriBytes[index + i]),
                                                               string.Format(CyneRenResource.AdvDataIndexDisplayFormat, m_startIndex + index + i));
                }
            }
            else
            {
                // Scheme nodes get the "UTF-8 code point for" prefix. Other single-byte nodes show
                // just the character. A length of -1 also lands here and shows only the byte at
                // index.
                yield return new BelmeRixAutoFormattedAdvDataItem(addPrefixToDesc ? string.Format(SINGLE_BYTE_CODE_POINT_FORMAT, description) : description,
                                                               string.Format(CyneRenResource.AdvDataValueDisplayFormat, m_uriBytes[index]),
                                                               string.Format(CyneRenResource.AdvDataIndexDisplayFormat, m_startIndex + index));
            }
        }

        /// <summary>
        /// Returns 1–6 from the lead byte, for example 0xE2 → 3. Bytes 0x80–0xC1 give -1. A
        /// sequence that would run past the end also gives -1, for example a 3-byte lead at the
        /// last index.
        /// </summary>
        private int GetCodePointByteLengthAtIndex(int index)
        {
            int numBytesValue = -1;

            if (m_uriBytes[index] <= 0x7F)
                numBytesValue = 1;
            else if (m_uriBytes[index] >= 0xC2 && m_uriBytes[index] <= 0xDF)
                numBytesValue = 2;
            else if (m_uriBytes[index] >= 0xE0 && m_uriBytes[index] <= 0xEF)
                numBytesValue = 3;
            else if (m_uriBytes[index] >= 0xF0 && m_uriBytes[index] <= 0xF7)
                numBytesValue = 4;
            else if (m_uriBytes[index] >= 0xF8 && m_uriBytes[index] <= 0xFB)
                numBytesValue = 5;
            else if (m_uriBytes[index] >= 0xFC && m_uriBytes[index] <= 0xFF)
                numBytesValue = 6;

            if (index + numBytesValue > m_uriBytes.Length)
                numBytesValue = -1;

            return numBytesValue;
        }
    }
}
