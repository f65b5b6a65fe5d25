using System;

namespace TELMETRO.Mobile.Core.Extensions
{
    /// <summary>
    /// Texto de um membro de enum, lido por UtilEnum.GetDescription.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumDescriptionAttribute : Attribute
    {
        public string Description { get; private set; }

        public EnumDescriptionAttribute(string description)
        {
            Description = description;
        }
    }
}
