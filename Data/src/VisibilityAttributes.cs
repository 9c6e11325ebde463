using System;

namespace KV
{
    /// <summary>
    /// 编辑器中只在另一个bool字段等于value时显示的字段
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class VisibilityWithBoolAttribute : Attribute
    {
        public string field;
        public bool value;

        public VisibilityWithBoolAttribute(string field, bool value)
        {
            this.field = field;
            this.value = value;
        }
    }

    /// <summary>
    /// 编辑器中只在另一个枚举字段是其中一个值时显示（show为false时隐藏）的字段
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class VisibilityWithEnumAttribute : Attribute
    {
        public string field;
        public bool show;
        public int[] values;

        public VisibilityWithEnumAttribute(string field, bool show, params int[] values)
        {
            this.field = field;
            this.show = show;
            this.values = values;
        }
    }
}
