/*
 * Shared helpers used across the game: a stable multi-key sort, bit flags packed in uint arrays,
 * digit and character conversion, Unix time conversion, checks on message argument arrays,
 * reflection-based deep copy and comparison, and wrappers for GameObject hierarchy, transforms,
 * NGUI widgets and legacy Animation. Most wrappers return quietly, or give a neutral value such as
 * zero, white, identity or false, when the object is null. The clone and compare helpers walk
 * instance fields recursively through isPlainValue and instanceFields. The clone keeps a reference
 * map so that shared and cyclic references stay shared in the copy.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace Game
{
    // ゲームオブジェクト, UI, アニメーション, ソート, 引数チェックなどの共通処理
    public static partial class Utility
    {
        //======================================
        // 定義
        //======================================
        // 状態異常メッセージのタイプ ( UnitConditionParamData.mes_type )
        public enum conditionMesType
        {
            NONE = 0,
            UNIT,       // 対象者のあるメッセージ
            MSG,        // メッセージのみ
            CONSUME,    // 消費(重複するもの)
        }

        // スキル効果のカテゴリ ( SEffect.category )
        public enum skillCategory
        {
            /// <summary>
            /// Heal reuses the numeric value of EffectCategoryType.Recovery, so the two match once
            /// cast to int.
            /// </summary>
            Heal = (int)EffectCategoryType.Recovery,
        }

        // ソート順
        public enum SortOrder
        {
            Asc = 0,    // 昇順
            Desc,       // 降順
        }

        // ソート条件 ( 比較関数と順序 )
        public class SortInst<T>
        {
            public delegate int CompareFunc(T l, T r);

            public CompareFunc func;
            public SortOrder order;

            public SortInst(CompareFunc func, SortOrder order)
            {
                this.func = func;
                this.order = order;
            }

            /// <summary>
            /// Desc simply negates the comparison, so a result of 3 becomes -3. A tie stays 0 and
            /// passes to the next condition.
            /// </summary>
            public int Compare(T l, T r)
            {
                int ret = func(l, r);
                return (order == SortOrder.Desc) ? -ret : ret;
            }
        }

        //======================================
        // ソート ( 先頭の条件から順に比較、全部同じなら元の順番 )
        //======================================
        public static void Sort<T>(List<T> list, SortInst<T>[] sortInst)
        {
            // A null list, or one with 0 or 1 items, is left as it is.
            if (list == null || list.Count < 2)
            {
                return;
            }
            // Array.Sort is not stable, so each item is paired with its original index, and the
            // index breaks ties. This keeps equal items in their input order.
            KeyValuePair<int, T>[] work = new KeyValuePair<int, T>[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                work[i] = new KeyValuePair<int, T>(i, list[i]);
            }
            Array.Sort(work, (a, b) =>
            {
                // A null condition array sorts purely by index, which leaves the order unchanged.
                if (sortInst != null)
                {
                    foreach (SortInst<T> inst in sortInst)
                    {
                        int ret = inst.Compare(a.Value, b.Value);
                        if (ret != 0)
                        {
                            return ret;
                        }
                    }
                }
                return a.Key.CompareTo(b.Key);
            });
            // The result is written back into the same list object, so anyone holding the list
            // sees the new order.
            for (int i = 0; i < work.Length; i++)
            {
                list[i] = work[i].Value;
            }
        }

        //======================================
        // ビット
        //======================================
        public static bool GetBit(uint[] flags, int length, int index)
        {
            // Bits are packed 32 per word, with bit 0 as the lowest bit; for example index 37
            // reads word 1, bit 5.
            int word = index / 32;
            // Bounds come from the length argument, not flags.Length, so length must not exceed
            // the array size. A negative or out-of-range index reads as false.
            if (flags == null || index < 0 || word >= length)
            {
                return false;
            }
            return (flags[word] & (1u << (index % 32))) != 0;
        }

        /// <summary>
        /// Uses the same layout and bounds as GetBit; out-of-range indexes are ignored silently,
        /// and the ref array is never reassigned.
        /// </summary>
        public static void SetBit(ref uint[] flags, int length, int index, bool flag)
        {
            int word = index / 32;
            if (flags == null || index < 0 || word >= length)
            {
                return;
            }
            if (flag)   flags[word] |= (1u << (index % 32));
            else        flags[word] &= ~(1u << (index % 32));
        }

        //======================================
        // 文字列, 数値
        //======================================
        // BOMとASCII以外の文字を除く
        public static string Utf8ToAscii(string text)
        {
            if (text == null)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                // Every char below 0x80 is kept. The byte order mark U+FEFF and every other
                // non-ASCII char is dropped.
                if (c < 0x80)
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        // 半角数字を全角数字に ( "12" -> "１２" )
        public static string convNumberHalfToWide(string text)
        {
            if (text == null)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                // Only ASCII 0 to 9 change, each mapped by its offset from the full-width zero.
                // Other characters, including full-width digits already present, pass through.
                sb.Append(('0' <= c && c <= '9') ? (char)('０' + (c - '0')) : c);
            }
            return sb.ToString();
        }

        // 数値を桁に分ける ( [0]が1の位、使わない上の桁は-1 )
        // 例: 305, 5桁 -> { 5, 0, 3, -1, -1 }
        public static int[] numberSplit(int value, uint digit)
        {
            // digit sets the array length, so digit 0 gives an empty array.
            int[] ret = new int[digit];
            // Negative values are shown as 0.
            if (value < 0)
            {
                value = 0;
            }
            // 桁あふれは全部9
            long max = 1;
            // max becomes 10 to the power digit, held as long so that 10 digits do not overflow;
            // for example 1234 with 3 digits clamps to 999.
            for (uint i = 0; i < digit; i++)
            {
                max *= 10;
            }
            if (value >= max)
            {
                value = (int)(max - 1);
            }
            for (uint i = 0; i < digit; i++)
            {
                // Position 0 is always written, so zero comes out as { 0, -1, ... }. Higher
                // positions become -1 once the remaining value reaches 0. Tracing 305 into 5
                // digits gives 5, then 0 (30 left), then 3, then -1 and -1.
                ret[i] = (i == 0 || value > 0) ? value % 10 : -1;
                value /= 10;
            }
            return ret;
        }

        //======================================
        // 時間
        //======================================
        private static readonly DateTime s_unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static DateTime dateTimeFromUnixTimeStamp(long timeStamp)
        {
            // The timestamp counts seconds from the Unix epoch in UTC; the result is converted to
            // the device's local time zone.
            return s_unixEpoch.AddSeconds(timeStamp).ToLocalTime();
        }

        public static long getNowUnixTimeStamp()
        {
            // The cast truncates fractional seconds toward zero.
            return (long)(DateTime.UtcNow - s_unixEpoch).TotalSeconds;
        }

        //======================================
        // 引数 ( メッセージのobject[] )
        //======================================
        // 引数の数と型が合っているか
        public static bool typeCheck(object[] args, params Type[] types)
        {
            // Extra arguments beyond the listed types are allowed, but fewer arguments fail.
            if (args == null || types == null || args.Length < types.Length)
            {
                return false;
            }
            for (int i = 0; i < types.Length; i++)
            {
                // IsInstanceOfType is false for null, so a null argument fails at any position.
                // Derived types and implemented interfaces pass.
                if (!types[i].IsInstanceOfType(args[i]))
                {
                    return false;
                }
            }
            return true;
        }

        // 1つの値の型 ( bNullEnable なら null も可 )
        public static bool typeCheck(object value, Type type, bool bNullEnable = false)
        {
            // null passes only when bNullEnable is set.
            if (value == null)
            {
                return bNullEnable;
            }
            return type.IsInstanceOfType(value);
        }

        public static bool getParams<T>(object[] args, out T param)
        {
            param = default(T);
            // The is check is false for null, so a null first argument fails even when T is a
            // reference or nullable type. param then stays default.
            if (args == null || args.Length < 1 || !(args[0] is T))
            {
                return false;
            }
            param = (T)args[0];
            return true;
        }

        public static bool getParams<T1, T2>(object[] args, out T1 param1, out T2 param2)
        {
            param1 = default(T1);
            param2 = default(T2);
            // Both checks must pass before either out value is set; on failure both stay default.
            if (args == null || args.Length < 2 || !(args[0] is T1) || !(args[1] is T2))
            {
                return false;
            }
            param1 = (T1)args[0];
            param2 = (T2)args[1];
            return true;
        }

        // 型が違えば既定値
        public static T typeConvert<T>(object value, T defaultValue)
        {
            // null and any mismatching type give defaultValue. A boxed value type must match
            // exactly, so a boxed int does not turn into a long.
            return (value is T) ? (T)value : defaultValue;
        }

        //======================================
        // オブジェクトの複製, 比較 ( フィールドを辿る )
        //======================================
        public static T objectClone<T>(T src)
        {
            // The map is keyed by reference so that objects with an overridden Equals are still
            // told apart.
            return (T)cloneValue(src, new Dictionary<object, object>(ReferenceComparer.instance));
        }

        public static bool isSameObject(object a, object b)
        {
            return sameValue(a, b);
        }

        private class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer instance = new ReferenceComparer();
            /// <summary>
            /// Reference identity and the runtime identity hash ignore any Equals or GetHashCode
            /// override on the stored objects.
            /// </summary>
            public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }

        // そのまま使う値 ( エンジンのオブジェクトとデリゲートは参照のまま )
        private static bool isPlainValue(Type t)
        {
            // The clone returns these types as they are, and sameValue compares them with Equals.
            // Strings are immutable, so sharing one gives the same result as copying it. Unity
            // objects and delegates are shared rather than copied.
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime)
                || typeof(UnityEngine.Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t);
        }

        private static IEnumerable<FieldInfo> instanceFields(Type t, bool publicOnly)
        {
            // GetFields does not return private fields declared in base classes, hence the walk
            // over BaseType. DeclaredOnly makes each level contribute only its own fields, so none
            // repeat.
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
            if (!publicOnly)
            {
                flags |= BindingFlags.NonPublic;
            }
            for (; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    yield return f;
                }
            }
        }

        private static object cloneValue(object src, Dictionary<object, object> done)
        {
            if (src == null)
            {
                return null;
            }
            Type t = src.GetType();
            if (isPlainValue(t))
            {
                return src;
            }
            object copy;
            // A reference type that was already copied returns its existing copy, which keeps
            // shared references shared and stops cycles. Value types are never looked up, since
            // each boxing creates a new reference.
            if (!t.IsValueType && done.TryGetValue(src, out copy))
            {
                return copy;
            }
            if (t.IsArray)
            {
                Array array = (Array)src;
                Array newArray = Array.CreateInstance(t.GetElementType(), array.Length);
                // The new array is registered before its elements are copied, so an element that
                // refers back to the array finds the new one.
                done[src] = newArray;
                for (int i = 0; i < array.Length; i++)
                {
                    newArray.SetValue(cloneValue(array.GetValue(i), done), i);
                }
                return newArray;
            }
            if (src is IDictionary)
            {
                // The concrete collection type needs a parameterless constructor for
                // Activator.CreateInstance to succeed. Keys are cloned as well as values.
                IDictionary dic = (IDictionary)Activator.CreateInstance(t);
                done[src] = dic;
                foreach (DictionaryEntry e in (IDictionary)src)
                {
                    dic.Add(cloneValue(e.Key, done), cloneValue(e.Value, done));
                }
                return dic;
            }
            if (src is IList)
            {
                IList list = (IList)Activator.CreateInstance(t);
                done[src] = list;
                foreach (object o in (IList)src)
                {
                    list.Add(cloneValue(o, done));
                }
                return list;
            }
            // GetUninitializedObject skips constructors, so the copy holds only field values taken
            // from the source. Types without a parameterless constructor still work here.
            copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            // The copy is registered before its fields are copied, for the same cycle reason.
            // Structs are not registered because they are copied by value.
            if (!t.IsValueType)
            {
                done[src] = copy;
            }
            foreach (FieldInfo f in instanceFields(t, false))
            {
                // Every instance field, public or private, across the base types is copied
                // recursively.
                f.SetValue(copy, cloneValue(f.GetValue(src), done));
            }
            return copy;
        }

        private static bool sameValue(object a, object b)
        {
            // The same reference, including two nulls, counts as equal.
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            // Differing runtime types never match, so a List and an array with the same items are
            // different.
            if (a == null || b == null || a.GetType() != b.GetType())
            {
                return false;
            }
            Type t = a.GetType();
            if (isPlainValue(t))
            {
                return a.Equals(b);
            }
            if (a is IDictionary)
            {
                // Keys are looked up with the second dictionary's own Contains, so its comparer
                // decides key equality. Values are compared recursively, and entry order does not
                // matter.
                IDictionary da = (IDictionary)a, db = (IDictionary)b;
                if (da.Count != db.Count)
                {
                    return false;
                }
                foreach (DictionaryEntry e in da)
                {
                    if (!db.Contains(e.Key) || !sameValue(e.Value, db[e.Key]))
                    {
                        return false;
                    }
                }
                return true;
            }
            if (a is IList)
            {
                // Lists are compared item by item, in order.
                IList la = (IList)a, lb = (IList)b;
                if (la.Count != lb.Count)
                {
                    return false;
                }
                for (int i = 0; i < la.Count; i++)
                {
                    if (!sameValue(la[i], lb[i]))
                    {
                        return false;
                    }
                }
                return true;
            }
            // 公開フィールドだけを比べる
            foreach (FieldInfo f in instanceFields(t, true))
            {
                // Private fields are not compared here, unlike in the clone, so two objects that
                // differ only in private state count as the same.
                if (!sameValue(f.GetValue(a), f.GetValue(b)))
                {
                    return false;
                }
            }
            return true;
        }

        //======================================
        // ゲームオブジェクト
        //======================================
        public static GameObject createGameObject(string name)
        {
            return new GameObject(name);
        }

        public static void DestroyImmediate(UnityEngine.Object obj)
        {
            if (obj != null)
            {
                UnityEngine.Object.DestroyImmediate(obj);
            }
        }

        // 自身か子供から名前で探す ( 親がnullならシーン全体、"a/b" はパス指定 )
        public static GameObject getGameObject(GameObject parent, string name)
        {
            // A null or empty name returns the parent itself, so findChildObjectPath treats an
            // empty segment as a no-op.
            if (string.IsNullOrEmpty(name))
            {
                return parent;
            }
            if (parent == null)
            {
                // With no parent the whole scene is searched through GameObject.Find, which only
                // finds active objects.
                return GameObject.Find(name);
            }
            // The parent itself is matched first, then findChildRecursive, then Transform.Find as
            // a last try for path names.
            Transform t = (parent.name == name) ? parent.transform : findChildRecursive(parent.transform, name);
            if (t == null)
            {
                t = parent.transform.Find(name);
            }
            return (t != null) ? t.gameObject : null;
        }

        private static Transform findChildRecursive(Transform parent, string name)
        {
            // A name containing '/' is first tried as a relative path at this level, and then as a
            // plain name below.
            if (name.IndexOf('/') >= 0)
            {
                Transform path = parent.Find(name);
                if (path != null)
                {
                    return path;
                }
            }
            // Direct children are checked before descending, so a matching child wins over a
            // deeper match under an earlier sibling.
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (child.gameObject.name == name)
                {
                    return child;
                }
            }
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform found = findChildRecursive(parent.GetChild(i), name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // 名前を順にたどって探す
        public static GameObject findChildObjectPath(GameObject parent, params string[] names)
        {
            // Each name is searched below the previous result. A null names array returns parent,
            // and any miss returns null for the whole path.
            GameObject obj = parent;
            if (names == null)
            {
                return obj;
            }
            foreach (string name in names)
            {
                if (obj == null)
                {
                    return null;
                }
                obj = getGameObject(obj, name);
            }
            return obj;
        }

        // 複製 ( 元と同じ親、同じローカル座標 )
        public static GameObject cloneGameObject(GameObject src, string name, bool active)
        {
            if (src == null)
            {
                return null;
            }
            // Instantiate copies the object and its children. Parenting it and copying the
            // source's local values then places it exactly where the source sits under the same
            // parent.
            GameObject obj = UnityEngine.Object.Instantiate(src) as GameObject;
            obj.name = name;
            Transform t = obj.transform;
            t.parent = src.transform.parent;
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            // The active state is set last, after placement.
            obj.SetActive(active);
            return obj;
        }

        public static T getOrAddComponent<T>(GameObject obj) where T : Component
        {
            if (obj == null)
            {
                return null;
            }
            // The component is added only when none exists, so repeated calls return the same
            // instance.
            T component = obj.GetComponent<T>();
            if (component == null)
            {
                component = obj.AddComponent<T>();
            }
            return component;
        }

        public static void changeLayer(GameObject obj, int layer)
        {
            if (obj == null)
            {
                return;
            }
            // The layer is applied to every descendant, depth first.
            obj.layer = layer;
            foreach (Transform child in obj.transform)
            {
                changeLayer(child.gameObject, layer);
            }
        }

        // 親を変える ( ワールド座標はそのまま )
        public static void setGameObjectHierarchyParent(GameObject obj, GameObject parent)
        {
            if (obj == null)
            {
                return;
            }
            // Assigning Transform.parent keeps the world position, rotation and scale, so the
            // local values change under the new parent.
            obj.transform.parent = (parent != null) ? parent.transform : null;
        }

        // 親を変える ( ローカル座標はそのまま、bLayer なら親のレイヤーに合わせる )
        public static void setGameObjectHierarchyParentFixTransform(GameObject obj, GameObject parent, bool bLayer = false)
        {
            if (obj == null)
            {
                return;
            }
            Transform t = obj.transform;
            // The local values are saved before reparenting and written back after. The parent
            // assignment would otherwise recompute them to keep the world pose.
            Vector3 pos = t.localPosition;
            Quaternion rot = t.localRotation;
            Vector3 scale = t.localScale;
            t.parent = (parent != null) ? parent.transform : null;
            t.localPosition = pos;
            t.localRotation = rot;
            t.localScale = scale;
            if (bLayer && parent != null)
            {
                // This runs only when a parent exists and bLayer is set, and then the whole
                // subtree takes the parent's layer.
                changeLayer(obj, parent.layer);
            }
        }

        public static void initializeGameObjectTransform(GameObject obj)
        {
            if (obj == null)
            {
                return;
            }
            // Resets the transform to identity relative to its parent.
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;
        }

        //--------------------------------------
        // アクティブ
        //--------------------------------------
        public static void setActiveFlagGameObject(GameObject obj, bool flag)
        {
            if (obj != null)
            {
                obj.SetActive(flag);
            }
        }

        // 子供も全部
        public static void setActiveFlagGameObjectInChildren(GameObject obj, bool flag)
        {
            if (obj == null)
            {
                return;
            }
            // Children are set before the object itself, and each descendant's own active flag
            // changes, not only the root's.
            foreach (Transform child in obj.transform)
            {
                setActiveFlagGameObjectInChildren(child.gameObject, flag);
            }
            obj.SetActive(flag);
        }

        public static bool getActiveFlagGameObject(GameObject obj)
        {
            // activeInHierarchy is false when any ancestor is inactive, while activeSelf below
            // reflects only the object's own flag.
            return (obj != null) && obj.activeInHierarchy;
        }

        public static bool getActiveSelfFlagGameObject(GameObject obj)
        {
            return (obj != null) && obj.activeSelf;
        }

        //--------------------------------------
        // 座標, 回転, 拡縮 ( ローカル )
        //--------------------------------------
        public static void setPosGameObject(GameObject obj, Vector3 pos)
        {
            // The position helpers work in local coordinates. The getters return zero, identity or
            // one for a null object.
            if (obj != null) obj.transform.localPosition = pos;
        }
        public static void setPosGameObject(GameObject obj, float x, float y, float z)
        {
            setPosGameObject(obj, new Vector3(x, y, z));
        }
        public static Vector3 getPosGameObject(GameObject obj)
        {
            return (obj != null) ? obj.transform.localPosition : Vector3.zero;
        }
        public static void addPosGameObject(GameObject obj, float x, float y, float z)
        {
            if (obj != null) obj.transform.localPosition += new Vector3(x, y, z);
        }
        public static void setPosXGameObject(GameObject obj, float x)
        {
            if (obj == null) return;
            // Vector3 is a struct, so the position is read, changed and written back as a whole.
            Vector3 pos = obj.transform.localPosition;
            pos.x = x;
            obj.transform.localPosition = pos;
        }
        public static void setPosYGameObject(GameObject obj, float y)
        {
            if (obj == null) return;
            Vector3 pos = obj.transform.localPosition;
            pos.y = y;
            obj.transform.localPosition = pos;
        }
        public static void setRotationGameObject(GameObject obj, Quaternion rot)
        {
            if (obj != null) obj.transform.localRotation = rot;
        }
        public static Quaternion getRotationGameObject(GameObject obj)
        {
            return (obj != null) ? obj.transform.localRotation : Quaternion.identity;
        }
        public static void setScaleGameObject(GameObject obj, Vector3 scale)
        {
            if (obj != null) obj.transform.localScale = scale;
        }
        public static void setScaleGameObject(GameObject obj, float x, float y, float z)
        {
            setScaleGameObject(obj, new Vector3(x, y, z));
        }
        public static Vector3 getScaleGameObject(GameObject obj)
        {
            return (obj != null) ? obj.transform.localScale : Vector3.one;
        }

        //======================================
        // UI ( NGUI )
        //======================================
        // 色 : ウィジェット(なければレンダラー)の色
        public static Color getRgbGameObject(GameObject obj)
        {
            if (obj == null)
            {
                return Color.white;
            }
            // An NGUI widget's color takes precedence over a renderer's material color; with
            // neither, the result is white.
            UIWidget widget = obj.GetComponent<UIWidget>();
            if (widget != null)
            {
                return widget.color;
            }
            Renderer r = obj.renderer;
            return (r != null) ? r.material.color : Color.white;
        }

        public static void setColorGameObject(GameObject obj, Color color)
        {
            if (obj == null)
            {
                return;
            }
            UIWidget widget = obj.GetComponent<UIWidget>();
            if (widget != null)
            {
                // The renderer is left alone when a widget exists.
                widget.color = color;
                return;
            }
            Renderer r = obj.renderer;
            if (r != null)
            {
                r.material.color = color;
            }
        }

        public static void setRgbGameObject(GameObject obj, float r, float g, float b)
        {
            // The current color is read so its alpha is kept while r, g and b are replaced.
            Color c = getRgbGameObject(obj);
            setColorGameObject(obj, new Color(r, g, b, c.a));
        }

        public static void setAlphaGameObject(GameObject obj, float alpha)
        {
            if (obj == null)
            {
                return;
            }
            // UIRect alpha is used first. Otherwise the alpha goes through the color path, which
            // keeps r, g and b.
            UIRect rect = obj.GetComponent<UIRect>();
            if (rect != null)
            {
                rect.alpha = alpha;
                return;
            }
            Color c = getRgbGameObject(obj);
            c.a = alpha;
            setColorGameObject(obj, c);
        }

        public static void setSpriteNo(GameObject obj, string spriteName)
        {
            if (obj == null)
            {
                return;
            }
            UISprite sprite = obj.GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.spriteName = spriteName;
            }
        }

        // スプライト名の末尾の番号を変える ( "icon_01" に 5 -> "icon_05" )
        public static void setSpriteNo(GameObject obj, int no)
        {
            UISprite sprite = (obj != null) ? obj.GetComponent<UISprite>() : null;
            if (sprite == null)
            {
                return;
            }
            // Trailing digits are counted to keep their width, so "icon_01" with 5 gives
            // "icon_05". A name without digits gets at least one, so "icon" with 5 gives "icon5".
            // A number wider than the old digits is written in full, so 123 gives "icon_123".
            string name = sprite.spriteName ?? string.Empty;
            int end = name.Length;
            while (end > 0 && char.IsDigit(name[end - 1]))
            {
                end--;
            }
            int width = name.Length - end;
            sprite.spriteName = name.Substring(0, end) + no.ToString(new string('0', Math.Max(width, 1)));
        }

        // デプス : 子供を含めたウィジェットの一番手前のデプス
        public static int getDepth(GameObject obj)
        {
            if (obj == null)
            {
                return 0;
            }
            // Inactive children are included, and the smallest depth among them is returned; no
            // widgets gives 0.
            UIWidget[] widgets = obj.GetComponentsInChildren<UIWidget>(true);
            if (widgets.Length == 0)
            {
                return 0;
            }
            int depth = int.MaxValue;
            foreach (UIWidget w in widgets)
            {
                depth = Math.Min(depth, w.depth);
            }
            return depth;
        }

        // 子供を含めたウィジェットのデプスを、前後関係を保ったまま一番手前が depth になるようにずらす
        public static void setDepth(GameObject obj, int depth)
        {
            if (obj == null)
            {
                return;
            }
            UIWidget[] widgets = obj.GetComponentsInChildren<UIWidget>(true);
            if (widgets.Length == 0)
            {
                return;
            }
            // Every widget moves by the same amount, which keeps their order; depths 3, 5 and 8
            // with target 10 become 10, 12 and 15.
            int add = depth - getDepth(obj);
            foreach (UIWidget w in widgets)
            {
                w.depth += add;
            }
        }

        public static int getWidth(GameObject obj)
        {
            UIWidget widget = (obj != null) ? obj.GetComponent<UIWidget>() : null;
            // Returns 0 when the object itself has no widget; children are not considered.
            return (widget != null) ? widget.width : 0;
        }

        public static int getHeight(GameObject obj)
        {
            UIWidget widget = (obj != null) ? obj.GetComponent<UIWidget>() : null;
            return (widget != null) ? widget.height : 0;
        }

        // 子供を含めたウィジェットを囲む矩形 ( obj のローカル座標 )
        public static Rect calcWidgetsRect(GameObject obj)
        {
            return calcWidgetsRect(obj, false);
        }

        // 子供を含めたウィジェットを囲む矩形 ( ワールド座標 )
        public static Rect calcWidgetsWorldRect(GameObject obj)
        {
            return calcWidgetsRect(obj, true);
        }

        private static Rect calcWidgetsRect(GameObject obj, bool world)
        {
            if (obj == null)
            {
                return new Rect();
            }
            bool found = false;
            // found marks the first corner, so the bounds start from real data. With no widgets
            // the result is an empty rect at the origin.
            float xMin = 0f, yMin = 0f, xMax = 0f, yMax = 0f;
            foreach (UIWidget w in obj.GetComponentsInChildren<UIWidget>(true))
            {
                foreach (Vector3 corner in w.localCorners)
                {
                    // Each widget's local corners are taken to world space and, for the local
                    // variant, back into obj's space.
                    Vector3 p = w.transform.TransformPoint(corner);
                    if (!world)
                    {
                        p = obj.transform.InverseTransformPoint(p);
                    }
                    if (!found)
                    {
                        xMin = xMax = p.x;
                        yMin = yMax = p.y;
                        found = true;
                    }
                    xMin = Math.Min(xMin, p.x);
                    xMax = Math.Max(xMax, p.x);
                    yMin = Math.Min(yMin, p.y);
                    yMax = Math.Max(yMax, p.y);
                }
            }
            return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
        }

        // obj のウィジェットを矩形 ( obj のローカル座標 ) に合わせる
        // ウィジェットの位置を動かした分、子供は戻して見た目の位置を変えない
        public static void setWidgetRect(GameObject obj, Rect rect)
        {
            if (obj == null)
            {
                return;
            }
            UIWidget widget = obj.GetComponent<UIWidget>();
            if (widget == null)
            {
                return;
            }
            Vector2 po = widget.pivotOffset;
            // move is the rect's pivot point. With a centre pivot (0.5, 0.5) and a rect from x 10,
            // y 0, sized 100 by 40, it is (60, 20).
            Vector3 move = new Vector3(rect.xMin + rect.width * po.x, rect.yMin + rect.height * po.y, 0f);
            Transform t = obj.transform;
            if (move != Vector3.zero)
            {
                // The object's own rotation and scale turn the offset into parent space, so the
                // widget lands on the rect. Children are shifted back by the same local offset, so
                // they keep their place in world space.
                t.localPosition += t.localRotation * Vector3.Scale(t.localScale, move);
                foreach (Transform child in t)
                {
                    child.localPosition -= move;
                }
            }
            // Sizes are rounded to whole pixels.
            widget.SetDimensions(Mathf.RoundToInt(rect.width), Mathf.RoundToInt(rect.height));
        }

        // ドラッグでスクロールさせる当たり ( ウィジェット + コライダー )
        public static void setupDragScrollObject(GameObject obj, Rect rect)
        {
            if (obj == null)
            {
                return;
            }
            UIWidget widget = getOrAddComponent<UIWidget>(obj);
            getOrAddComponent<BoxCollider>(obj);
            getOrAddComponent<UIDragScrollView>(obj);
            // autoResizeBoxCollider is set before sizing, and ResizeCollider then fits the
            // collider to the new widget size.
            widget.autoResizeBoxCollider = true;
            setWidgetRect(obj, rect);
            widget.ResizeCollider();
        }

        public static void setButtonMessageLocalId(GameObject obj, int localId)
        {
            if (obj == null)
            {
                return;
            }
            // Only components on obj itself change, not those on its children.
            foreach (UIButtonMessage msg in obj.GetComponents<UIButtonMessage>())
            {
                msg.localId = localId;
            }
        }

        // 子供の UICamera ( 入力 ) の有効/無効
        public static void setUICameraEnableChild(GameObject root, bool enable)
        {
            if (root == null)
            {
                return;
            }
            // Inactive children are included.
            foreach (UICamera cam in root.GetComponentsInChildren<UICamera>(true))
            {
                cam.enabled = enable;
            }
        }

        //======================================
        // アニメーション
        //======================================
        public static Animation[] getAnimationComponentsInChildren(ref GameObject obj, bool includeInactive)
        {
            if (obj == null)
            {
                // A null object gives an empty array rather than null, so callers can loop without
                // a check.
                return new Animation[0];
            }
            return obj.GetComponentsInChildren<Animation>(includeInactive);
        }

        public static void animationsPlay(Animation[] anims, string name)
        {
            if (anims == null) return;
            foreach (Animation anim in anims)
            {
                // Components that lack the named clip are skipped instead of raising errors.
                if (anim != null && anim[name] != null) anim.Play(name);
            }
        }

        public static void animationsPlayQueued(Animation[] anims, string name)
        {
            if (anims == null) return;
            foreach (Animation anim in anims)
            {
                if (anim != null && anim[name] != null) anim.PlayQueued(name);
            }
        }

        public static bool isAnimationsPlaying(Animation[] anims)
        {
            if (anims == null) return false;
            foreach (Animation anim in anims)
            {
                // Returns true as soon as any one of them is playing.
                if (anim != null && anim.isPlaying) return true;
            }
            return false;
        }

        public static void setAnimationSpeed(Animation anim, float speed)
        {
            if (anim == null) return;
            // Applies to every state in the component, not only the one playing.
            foreach (AnimationState state in anim)
            {
                state.speed = speed;
            }
        }

        public static void setAnimationsSpeed(ref Animation[] anims, float speed)
        {
            if (anims == null) return;
            foreach (Animation anim in anims)
            {
                setAnimationSpeed(anim, speed);
            }
        }

        // 指定アニメーションの最初のフレームの姿にして止める
        public static void setAnimZeroFrame(Animation anim, string name)
        {
            setAnimFrame(anim, name, false);
        }

        // 指定アニメーションの最後のフレームの姿にして止める
        public static void setAnimFinalFrame(Animation anim, string name)
        {
            setAnimFrame(anim, name, true);
        }

        private static void setAnimFrame(Animation anim, string name, bool final)
        {
            if (anim == null) return;
            AnimationState state = anim[name];
            if (state == null) return;
            // Play makes the clip current, and the time is set to the start or to the clip length.
            // Sample then applies that pose at once, and Stop halts playback while the sampled
            // pose stays on the object.
            anim.Play(name);
            state.time = final ? state.length : 0.0f;
            anim.Sample();
            anim.Stop();
        }
    }
}
