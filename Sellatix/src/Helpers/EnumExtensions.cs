using System;
using System.ComponentModel;
using System.Reflection;

namespace Sellatix.Helpers
{
    /// <summary>
    /// Heading shown for a Config.WebUrl section.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class TitleAttribute : Attribute
    {
        public string Title { get; }

        public TitleAttribute(string title)
        {
            Title = title;
        }
    }

    public static class EnumExtensions
    {
        /// <summary>
        /// The [Description] text of the value, or its name when it has none.
        /// </summary>
        public static string GetEnumDescription(this Enum value)
        {
            var attribute = value.GetType().GetField(value.ToString())?.GetCustomAttribute<DescriptionAttribute>();
            return attribute?.Description ?? value.ToString();
        }

        /// <summary>
        /// The [Title] text of the value, or null for entries without a heading.
        /// </summary>
        public static string GetEnumTitle(this Enum value)
        {
            return value.GetType().GetField(value.ToString())?.GetCustomAttribute<TitleAttribute>()?.Title;
        }
    }
}
