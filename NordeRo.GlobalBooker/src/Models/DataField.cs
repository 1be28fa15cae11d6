using System;

namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// Data field.
    /// </summary>
    public class DataField:ICloneable
    {
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="DataField"/> is mandatory.
        /// </summary>
        /// <value><c>true</c> if is mandatory; otherwise, <c>false</c>.</value>
        public bool IsMandatory { get; set; }

        /// <summary>
        /// Gets or sets the type of the data.
        /// </summary>
        /// <value>The type of the data.</value>
        public PlaceTagDataType DataType { get; set; }

        /// <summary>
        /// Gets or sets the field content.
        /// </summary>
        /// <value>The field content.</value>
        public string FieldContent { get; set; }

        /// <summary>
        /// Produces an independent field so that editing one booking form's entry does not change
        /// another form's field.
        /// </summary>
        public object Clone()
        {
            var item = new DataField();
            // Cloning a string returns the same immutable instance, so sharing it is harmless; the
            // null-conditional keeps a null description null.
            item.Description = Description?.Clone() as string;
            item.IsMandatory = IsMandatory;
            // DataType is a value copy, so the new field keeps the same type even if the original
            // is later changed.
            item.DataType = DataType;
            item.FieldContent = FieldContent?.Clone() as string;

            return item;
        }
    }
}
