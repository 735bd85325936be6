/*
 * Builds the text of one JSON-like object from key/value entries. Each Append method formats a
 * complete "key": value entry at once and stores it as a string in m_logs. Build joins the stored
 * entries and wraps them in braces. It does not clear the list, so Build can be called again and
 * later appends still appear. AppendObject nests another builder by calling that builder's Build.
 * Keys and values are inserted verbatim by string.Format.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace RensaTor.Common.Base
{
    /// <summary>
    /// Represents helper class to support building JSON formated data
    /// </summary>
    internal class BelmeRixJsonBuilder : IDisposable
    {
        #region Consts

        /// <summary>
        /// Both placeholders are inside quotes, so every AppendString overload writes its value as
        /// a JSON string: AppendString("n", 5) stores "n": "5", not a bare number.
        /// </summary>
        private const string KEY_VALUE_FORMAT = "\"{0}\": \"{1}\"";
        private const string ARRAY_START_TAG_WITH_KEY_FORMAT = "\"{0}\": [";
        private const string ARRAY_END_TAG = "]";
        /// <summary>
        /// The first-element formats have no leading separator and the later ones start with ", ",
        /// so items "a" and "b" become ["a", "b"] with no trailing comma. The string formats quote
        /// the item and the value formats insert it bare.
        /// </summary>
        private const string ARRAY_FIRST_ELEMENT_STRING_FORMAT = "\"{0}\"";
        private const string ARRAY_ELEMENT_STRING_FORMAT = ", \"{0}\"";
        private const string ARRAY_FIRST_ELEMENT_VALUE_FORMAT = "{0}";
        private const string ARRAY_ELEMENT_VALUE_FORMAT = ", {0}";
        private const string APPEND_JSON_OBJECT_FORMAT = "\"{0}\": {1}";

        private const string JSON_OBJECT_START_TAG = "{";
        private const string JSON_OBJECT_END_TAG = "}";
        /// <summary>
        /// The trailing tab indents each following entry to match the tab that JSON_OBJECT_FORMAT
        /// puts after the opening brace.
        /// </summary>
        private const string JSON_OBJECT_SEPARATOR = ",\n\t";
        /// <summary>
        /// With entries a and b, Build returns "{\n\ta,\n\tb\n}". With no entries it still returns
        /// "{\n\t\n}".
        /// </summary>
        private const string JSON_OBJECT_FORMAT = "{0}\n\t{1}\n{2}";

        #endregion Consts

        #region Fields

        /* Internal array of log message that will be used to build JSON object. */
        private List<string> m_logs;

        #endregion

        #region Contructors

        public BelmeRixJsonBuilder()
        {
            // Dispose sets this list to null, so the builder cannot be used after disposal.
            m_logs = new List<string>();
        }

        #endregion Contructors

        #region Methods Region

        /// <summary>
        /// Appends an string value
        /// </summary>
        /// <param name="key">Name</param>
        /// <param name="value">Value</param>
        public void AppendString(string key, string value)
        {
            m_logs.Add(string.Format(KEY_VALUE_FORMAT, key, value));
        }

        /// <summary>
        /// Appends an integer value
        /// </summary>
        /// <param name="key">Name</param>
        /// <param name="value">Value</param>
        public void AppendString(string key, int value)
        {
            m_logs.Add(string.Format(KEY_VALUE_FORMAT, key, value.ToString()));
        }

        /// <summary>
        /// Appends a double value
        /// </summary>
        /// <param name="key">Name</param>
        /// <param name="value">Value</param>
        public void AppendString(string key, double value)
        {
            // double.ToString() uses the current culture, so the decimal separator follows the
            // thread's culture.
            m_logs.Add(string.Format(KEY_VALUE_FORMAT, key, value.ToString()));
        }

        /// <summary>
        /// Appends an array of string
        /// </summary>
        /// <param name="key">Name</param>
        /// <param name="value">Array of string</param>
        public void AppendArray(string key, string[] value)
        {
            StringBuilder arrayLog = new StringBuilder();

            this.AppendArrayStartTag(arrayLog, key);

            // A null or empty array still records the key, as "key": [].
            if (CheckArrayNotEmpty(value) == true)
            {
                this.AppendFirstArrayItemAsString(arrayLog, value[0]);

                // Starts at 1 because value[0] was already written with the format that has no
                // separator.
                for (int index = 1; index < value.Length; index++)
                {
                    this.AppendArrayItemAsString(arrayLog, value[index]);
                }
            }

            this.AppendArrayEndTag(arrayLog);

            m_logs.Add(arrayLog.ToString());
        }

        /// <summary>
        /// Appends an array of byte
        /// </summary>
        /// <param name="key">Name</param>
        /// <param name="value">Array of byte</param>
        public void AppendArray(string key, byte[] value)
        {
            StringBuilder arrayLog = new StringBuilder();

            this.AppendArrayStartTag(arrayLog, key);

            if (CheckArrayNotEmpty(value) == true)
            {
                // Bytes are written as unquoted decimal numbers, so { 1, 255 } becomes "key": [1,
                // 255].
                this.AppendFirstArrayItemAsValue(arrayLog, value[0].ToString());

                for (int index = 1; index < value.Length; index++)
                {
                    this.AppendArrayItemAsValue(arrayLog, value[index].ToString());
                }
            }

            this.AppendArrayEndTag(arrayLog);

            m_logs.Add(arrayLog.ToString());
        }

        /// <summary>
        /// Pulls items from the callback one at a time until it returns false. Each true result
        /// appends the text the callback placed in item, quoted if asString is true and bare
        /// otherwise. If the first call returns false, the array is empty.
        /// </summary>
        public void AppendArray(string key, ArrayItemProviderCb cb)
        {
            StringBuilder arrayLog = new StringBuilder();

            this.AppendArrayStartTag(arrayLog, key);

            // The index is post-incremented at each call, so the ending call also uses one up: a
            // three-item array calls cb with 0, 1, 2 and 3.
            int itemIndex = 0;
            string item = string.Empty;
            // item and asString are passed by reference to every call, so a callback that leaves
            // either unset gets the previous call's value, starting from an empty string and
            // false.
            bool asString = false;

            /* First array item */
            if (cb(itemIndex++, ref item, ref asString))
            {
                if (asString == true)
                {
                    this.AppendFirstArrayItemAsString(arrayLog, item);
                }
                else
                {
                    this.AppendFirstArrayItemAsValue(arrayLog, item);
                }

                while (cb(itemIndex++, ref item, ref asString))
                {
                    if (asString == true)
                    {
                        this.AppendArrayItemAsString(arrayLog, item);
                    }
                    else
                    {
                        this.AppendArrayItemAsValue(arrayLog, item);
                    }
                } // while
            }

            this.AppendArrayEndTag(arrayLog);

            m_logs.Add(arrayLog.ToString());
        }

        /// <summary>
        /// Appends JSON object log
        /// </summary>
        /// <param name="key">Name</param>
        /// <param name="objectBuilder">JSONBuilder object</param>
        public void AppendObject(string key, BelmeRixJsonBuilder objectBuilder)
        {
            // The nested builder is built at this moment, so entries appended to it later are left
            // out. Its text keeps its own one-tab indentation and is not re-indented under this
            // key.
            m_logs.Add(string.Format(APPEND_JSON_OBJECT_FORMAT, key, objectBuilder.Build()));
        }

        /// <summary>
        /// Builds JSON object log
        /// </summary>
        /// <returns>JSON object log</returns>
        public string Build()
        {
            string jsonLog = string.Join(JSON_OBJECT_SEPARATOR, m_logs.ToArray());

            return string.Format(JSON_OBJECT_FORMAT, JSON_OBJECT_START_TAG, jsonLog, JSON_OBJECT_END_TAG);
        }

        #endregion Methods Region

        #region Helper Method Region

        private void AppendArrayStartTag(StringBuilder builder, string key)
        {
            builder.Append(string.Format(ARRAY_START_TAG_WITH_KEY_FORMAT, key));
        }

        private void AppendFirstArrayItemAsString(StringBuilder builder, string item)
        {
            builder.Append(string.Format(ARRAY_FIRST_ELEMENT_STRING_FORMAT, item));
        }

        private void AppendFirstArrayItemAsValue(StringBuilder builder, string item)
        {
            builder.Append(string.Format(ARRAY_FIRST_ELEMENT_VALUE_FORMAT, item));
        }

        private void AppendArrayItemAsString(StringBuilder builder, string item)
        {
            builder.Append(string.Format(ARRAY_ELEMENT_STRING_FORMAT, item));
        }

        private void AppendArrayItemAsValue(StringBuilder builder, string item)
        {
            builder.Append(string.Format(ARRAY_ELEMENT_VALUE_FORMAT, item));
        }

        private void AppendArrayEndTag(StringBuilder builder)
        {
            builder.Append(ARRAY_END_TAG);
        }

        private bool CheckArrayNotEmpty(Array arr)
        {
            if (arr == null || arr.Length == 0)
            {
                return false;
            }

            return true;
        }

        #endregion Helper Methods Region

        #region Dispose

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool wasUser)
        {
            if (wasUser == true)
            {
                // Only the explicit Dispose path clears the list. The finalizer passes false,
                // which does nothing here.
                m_logs.Clear();
                m_logs = null;
            }
        }

        ~BelmeRixJsonBuilder()
        {
            Dispose(false);
        }

        #endregion Dispose
    } // BelmeRixJsonBuilder
} // RensaTor.Common.Base
