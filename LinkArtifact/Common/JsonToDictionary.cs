/*
 * 把服务器返回的 JSON 对象转为字典：对象数组为 List<Dictionary<string, object>>，
 * true/false 为 bool；不是 JSON 对象的文本得到空字典。
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

namespace LinkArtifact.Common
{
    public class JsonToDictionary
    {
        /// <summary>
        /// Never returns null. Invalid JSON, or a top-level value that is not an object (such as an
        /// array or a number), falls through to a new empty dictionary, so callers can't tell a
        /// failed parse from an empty object.
        /// </summary>
        public Dictionary<string, object> ToDictionary(string Json)
        {
            try
            {
                // MaxJsonLength is raised to int.MaxValue so the serializer's default length limit
                // does not reject large responses.
                Dictionary<string, object> dic = new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.DeserializeObject(Json) as Dictionary<string, object>;
                if (dic != null)
                {
                    return (Dictionary<string, object>)Convert(dic);
                }
            }
            catch
            {
            }
            return new Dictionary<string, object>();
        }

        /// <summary>
        /// Walks the tree recursively: objects are rebuilt with converted values and arrays become
        /// List&lt;object&gt;. When every element of an array is an object, the list is retyped to
        /// List&lt;Dictionary&lt;string, object&gt;&gt;. An empty array also passes the All test,
        /// so [] becomes an empty List&lt;Dictionary&lt;string, object&gt;&gt;, while [1, {}] stays
        /// a List&lt;object&gt;.
        /// </summary>
        private static object Convert(object Value)
        {
            Dictionary<string, object> dic = Value as Dictionary<string, object>;
            if (dic != null)
            {
                return dic.ToDictionary(p => p.Key, p => Convert(p.Value));
            }
            object[] array = Value as object[];
            if (array != null)
            {
                List<object> list = array.Select(Convert).ToList();
                if (list.All(i => i is Dictionary<string, object>))
                {
                    return list.Cast<Dictionary<string, object>>().ToList();
                }
                return list;
            }
            return Value;
        }
    }
}
