// Stand-ins for Behavior Designer's task attributes: designer metadata (description, menu
// category, icon, help link, field tooltip). The runtime does not read them.
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class TaskDescriptionAttribute : Attribute
    {
        public readonly string Description;

        public TaskDescriptionAttribute(string description)
        {
            Description = description;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class TaskCategoryAttribute : Attribute
    {
        public readonly string Category;

        public TaskCategoryAttribute(string category)
        {
            Category = category;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class TaskIconAttribute : Attribute
    {
        public readonly string IconPath;

        public TaskIconAttribute(string iconPath)
        {
            IconPath = iconPath;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class HelpURLAttribute : Attribute
    {
        public readonly string URL;

        public HelpURLAttribute(string url)
        {
            URL = url;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class TooltipAttribute : Attribute
    {
        public readonly string Tooltip;

        public TooltipAttribute(string tooltip)
        {
            Tooltip = tooltip;
        }
    }
}
