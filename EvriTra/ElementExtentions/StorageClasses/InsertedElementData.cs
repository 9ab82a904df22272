using Autodesk.Revit.DB;
using System.Collections.Generic;


namespace EvriTra.ElementExtentions.StorageClasses
{
    /// <summary>
    /// Данные о вставленных элементах в источник для карты фильтров
    /// </summary>
    public class InsertedElementData
    {
        /// <summary>
        /// Источники вставленных элементов
        /// </summary>
        public List<InsertedElementDataItem> Items;

        /// <summary>
        /// Инициализатор хранилища
        /// </summary>
        public InsertedElementData()
        {
            Items = new List<InsertedElementDataItem>();
        }

        /// <summary>
        /// Добавление данных о источнике вставки
        /// </summary>
        /// <param name="RelatedElement">Источник вставки</param>
        /// <param name="InsertedElement">Вставленный элемент</param>
        public InsertedElementDataItem AddItem(Element RelatedElement, Element InsertedElement)
        {
            InsertedElementDataItem item = new InsertedElementDataItem();
            item.RelatedElement = RelatedElement;
            item.InsertedElement = InsertedElement;
            AddItem(item);
            return item;

        }

        /// <summary>
        /// Добавление данных о источнике вставки
        /// </summary>
        /// <param name="item">Данные об источнике</param>
        public void AddItem(InsertedElementDataItem item)
        {
            // Items is a public field and may have been set to null, so it is recreated here.
            if (Items == null)
            {
                Items = new List<InsertedElementDataItem>();
            }
            // Duplicate pairs are not checked for and are added again.
            Items.Add(item);
        }

        /// <summary>
        /// Удаделение данных об источнике вставки
        /// </summary>
        /// <param name="Inserted">Вставленный элемент</param>
        public void Delete(Element Inserted)
        {
            if (Items != null)
            {
                foreach (InsertedElementDataItem item in Items)
                {
                    // Pairs are matched by UniqueId, not by object reference.
                    if (item.InsertedElement.UniqueId == Inserted.UniqueId)
                    {
                        Items.Remove(item);
                        // Returning right after the removal ends the loop before it can enumerate
                        // the changed list, which would throw. Only the first matching pair is
                        // removed, so any duplicates stay.
                        return;
                    }
                }
            }
        }
    }
}
