using System;
using System.ComponentModel;
using System.Reflection;

namespace HxEnum
{
    /// <summary>
    /// Converts enum members to their stored integers and descriptions, and back.
    /// </summary>
    public static class EnumManagement
    {
        /// <summary>
        /// 获取枚举值
        /// </summary>
        public static int GetEnumValue(Enum value)
        {
            return Convert.ToInt32(value);
        }

        /// <summary>
        /// 获取枚举描述，没有 Description 时返回成员名
        /// </summary>
        public static string GetEnumDescription(Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            DescriptionAttribute attribute = field?.GetCustomAttribute<DescriptionAttribute>();
            return attribute == null ? value.ToString() : attribute.Description;
        }

        /// <summary>
        /// 根据枚举值获取枚举成员
        /// </summary>
        public static T GetField<T>(int value) where T : Enum
        {
            return (T)Enum.ToObject(typeof(T), value);
        }
    }
}
