namespace ERP.ProductLicensingServer.Messages {
    using System;
    using System.Globalization;
    using System.Xml;

    /// <summary>
    /// Описывает набор вспомогательных методов, которые можно общим образом использовать при работе с XML.
    /// </summary>
    public static class XmlHelper {
        #region Методы

        /// <summary>
        /// Читает тэг целиком: вызывает чтение атрибутов, затем чтение содержимого,
        /// и переходит к следующему узлу после тэга.
        /// </summary>
        /// <param name="reader">Объект, содержащий читаемый XML-документ.</param>
        /// <exception cref="System.ArgumentNullException">
        /// Если <paramref name="reader"/> равен <b>null</b>.
        /// </exception>
        public static void ReadXmlTag(
            this XmlReader reader,
            Action attributeReading = null,
            Action contentReading = null) {
            if (reader == null) {
                throw new ArgumentNullException("reader");
            }

            // Skips the declaration and whitespace so that attributeReading sees this element's
            // attributes.
            reader.MoveToContent();

            // Captured before ReadStartElement, because afterwards the reader is on the next node.
            // For an empty element ReadStartElement consumes the whole tag, and there is no end
            // tag to read.
            var isEmptyElement = reader.IsEmptyElement;

            if (attributeReading != null) {
                // Runs while the reader is still on the start tag, so GetAttribute reads this
                // element's attributes.
                attributeReading();
            }

            // Переходим на уровень, когда открывающий тэг завершен, значение тэга ещё нет.
            // Само тело секции продуцируется уже в методах чтения исходя из того, как они устроены.
            reader.ReadStartElement();

            // Пропускаем пробельные узлы перед содержимым тэга.
            reader.MoveToContent();

            if (!isEmptyElement) {
                if (contentReading != null) {
                    // Читаем блок данных, учитывая, что мы \"вошли\" в блок данных как таковой, а не метаданных.
                    contentReading();
                }
                // Иначе читаем содержимое как строку.
                else {
                    // Text content is read and discarded. If a child element follows instead,
                    // ReadEndElement throws XmlException.
                    reader.ReadContentAsString();
                }

                // Прочитываем тэг закрытия.
                reader.ReadEndElement();
            }

            // Пропускаем пробельные узлы после тэга.
            reader.MoveToContent();
        }

        /// <summary>
        /// Записывает элемент с заданным именем, атрибуты и содержимое которого записывает <paramref name="action"/>.
        /// </summary>
        /// <param name="writer">Объект, содержащий записываемый XML-документ.</param>
        /// <param name="tagName">Имя элемента.</param>
        /// <param name="action">Производится после того, как записан открывающий тэг элемента.</param>
        public static void WriteXmlTag(this XmlWriter writer, string tagName, Action action) {
            // The action runs after the start tag, so it can write attributes first and then child
            // content.
            writer.WriteStartElement(tagName);
            if (action != null) {
                action();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Читает строковое значение атрибута текущего узла.
        /// </summary>
        /// <param name="reader">Объект, содержащий читаемый XML-документ.</param>
        /// <param name="attributeName">Имя узла атрибута.</param>
        /// <returns>Прочитанное значение <see cref="string"/></returns>
        /// <exception cref="ArgumentNullException">
        /// Если <paramref name="reader"/> равен <b>null</b>.
        /// Если <paramref name="attributeName"/> равен <b>null</b>.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Если  <paramref name="attributeName"/> является пустой строкой.
        /// </exception>
        public static string ReadStringAttribute(this XmlReader reader, string attributeName, bool isRequired = true) {
            // An attribute that is present but empty counts as missing: a required one throws
            // ArgumentException, an optional one gives null.
            if (reader == null) {
                throw new ArgumentNullException("reader");
            }

            if (attributeName == null) {
                throw new ArgumentNullException("attributeName");
            }

            // Null was already rejected above, so this catches only "".
            if (string.IsNullOrEmpty(attributeName)) {
                throw new ArgumentException("Не указано название атрибута.");
            }

            var attributeValue = reader.GetAttribute(attributeName);

            // reader.Name in the message is the name of the current element, because the reader is
            // not moved onto the attribute.
            if (string.IsNullOrEmpty(attributeValue)) {
                if (isRequired) {
                    throw new ArgumentException(string.Format("Не найден обязательный атрибут (узел = {0}, атрибут = {1})", reader.Name, attributeName));
                }
                else {
                    return null;
                }
            }

            return attributeValue;
        }

        /// <summary>
        /// Читает значение <see cref="Guid"/> из атрибута текущего узла.
        /// </summary>
        /// <param name="reader">Объект, содержащий читаемый XML-документ.</param>
        /// <param name="attributeName">Имя узла атрибута.</param>
        /// <returns>Прочитанное значение <see cref="Guid"/>
        /// Если атрибут, соответствующий <paramref name="attributeName"/>, не задан и не обязателен, то возвращается null.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Если <paramref name="reader"/> равен <b>null</b>.
        /// Если <paramref name="attributeName"/> равен <b>null</b>.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Если  <paramref name="attributeName"/> является пустой строкой.
        /// Если не удалось прочитать заданный атрибут в требуемом формате.
        /// </exception>
        public static Guid? ReadGuidAttribute(this XmlReader reader, string attributeName, bool isRequired = true) {
            if (reader == null) {
                throw new ArgumentNullException("reader");
            }

            if (attributeName == null) {
                throw new ArgumentNullException("attributeName");
            }

            if (string.IsNullOrEmpty(attributeName)) {
                throw new ArgumentException("Не указано название атрибута.");
            }

            var attributeValue = reader.GetAttribute(attributeName);

            if (string.IsNullOrEmpty(attributeValue)) {
                if (isRequired) {
                    throw new ArgumentException(string.Format("Не найден обязательный атрибут (узел = {0}, атрибут = {1})", reader.Name, attributeName));
                }
                else {
                    return null;
                }
            }

            try {
                // A FormatException is rethrown as ArgumentException, so ReadXmlFromString has to
                // catch only one type for bad values.
                return new Guid(attributeValue);
            }
            catch (FormatException) {
                throw new ArgumentException(string.Format("Невозможно прочитать GUID (узел = {0}, атрибут = {1}, значение = {2})", reader.Name, attributeName, attributeValue));
            }
        }

        /// <summary>
        /// Читает 32-х битное целое знаковое значение (<see cref="int"/>) из атрибута текущего узла.
        /// </summary>
        /// <param name="reader">Объект, содержащий читаемый XML-документ.</param>
        /// <param name="attributeName">Имя узла атрибута.</param>
        /// <returns>Прочитанное значение <see cref="int"/>.</returns>
        /// <exception cref="ArgumentNullException">
        /// Если <paramref name="reader"/> равен <b>null</b>.
        /// Если <paramref name="attributeName"/> равен <b>null</b>.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Если  <paramref name="attributeName"/> является пустой строкой.
        /// Если не удалось прочитать заданный атрибут в требуемом формате.
        /// </exception>
        public static  int? ReadIntAttribute(this XmlReader reader, string attributeName, bool isRequired = true) {
            if (reader == null) {
                throw new ArgumentNullException("reader");
            }

            if (attributeName == null) {
                throw new ArgumentNullException("attributeName");
            }

            if (string.IsNullOrEmpty(attributeName)) {
                throw new ArgumentException("Не указано название атрибута.");
            }

            var attributeValue = reader.GetAttribute(attributeName);

            if (string.IsNullOrEmpty(attributeValue)) {
                if (isRequired) {
                    throw new ArgumentException(string.Format("Не найден обязательный атрибут (узел = {0}, атрибут = {1})", reader.Name, attributeName));
                }
                else {
                    return null;
                }
            }

            var result = 0;

            // Uses the current culture. A value outside the int range also fails: "2147483648"
            // throws ArgumentException.
            if (!int.TryParse(attributeValue, out result)) {
                throw new ArgumentException(string.Format("Невозможно прочитать целое значение (узел = {0}, атрибут = {1}, значение = {2})", reader.Name, attributeName, attributeValue));
            }

            return result;
        }

        /// <summary>
        /// Читает логическое значение в формате <see cref="bool"/> с помощью класса <see cref="System.Boolean"/>
        /// из атрибута текущего узла.
        /// </summary>
        /// <param name="reader">Объект, содержащий читаемый XML-документ.</param>
        /// <param name="attributeName">Имя узла атрибута.</param>
        /// <returns>Прочитанное значение <see cref="bool"/>.</returns>
        /// <exception cref="ArgumentNullException">
        /// Если <paramref name="reader"/> равен <b>null</b>.
        /// Если <paramref name="attributeName"/> равен <b>null</b>.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Если  <paramref name="attributeName"/> является пустой строкой.
        /// Если не удалось прочитать заданный атрибут в требуемом формате.
        /// </exception>
        public static bool? ReadBoolAttribute(this XmlReader reader, string attributeName, bool isRequired = true) {
            if (reader == null) {
                throw new ArgumentNullException("reader");
            }

            if (attributeName == null) {
                throw new ArgumentNullException("attributeName");
            }

            if (string.IsNullOrEmpty(attributeName)) {
                throw new ArgumentException("Не указано название атрибута.");
            }

            var attributeValue = reader.GetAttribute(attributeName);

            if (string.IsNullOrEmpty(attributeValue)) {
                if (isRequired) {
                    throw new ArgumentException(string.Format("Не найден обязательный атрибут (узел = {0}, атрибут = {1})", reader.Name, attributeName));
                }
                else {
                    return null;
                }
            }

            bool result = false;

            // Accepts "True" and "False" in any case, with surrounding whitespace. "1" and "yes"
            // fail. Writers here use bool.ToString, which produces those words.
            if (!bool.TryParse(attributeValue, out result)) {
                throw new ArgumentException(string.Format("Невозможно прочитать логическое значение (узел = {0}, атрибут = {1}, значение = {2})", reader.Name, attributeName, attributeValue));
            }

            return result;
        }

        /// <summary>
        /// Читает дату и время в формате <see cref="DateTime"/> с помощью класса <see cref="System.DateTime"/>
        /// из атрибута текущего узла.
        /// </summary>
        /// <param name="reader">Объект, содержащий читаемый XML-документ.</param>
        /// <param name="attributeName">Имя узла атрибута.</param>
        /// <returns>Прочитанное значение <see cref="DateTime"/>.
        /// Если атрибут, соответствующий <paramref name="attributeName"/>, не задан и не обязателен, то возвращается null.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Если <paramref name="reader"/> равен <b>null</b>.
        /// Если <paramref name="attributeName"/> равен <b>null</b>.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Если  <paramref name="attributeName"/> является пустой строкой.
        /// Если не удалось прочитать заданный атрибут в требуемом формате.
        /// </exception>
        public static DateTime? ReadDateTimeAttribute(this XmlReader reader, string attributeName, bool isRequired = true) {
            if (reader == null) {
                throw new ArgumentNullException("reader");
            }

            if (attributeName == null) {
                throw new ArgumentNullException("attributeName");
            }

            if (string.IsNullOrEmpty(attributeName)) {
                throw new ArgumentException("Не указано название атрибута.");
            }

            var attributeValue = reader.GetAttribute(attributeName);

            if (string.IsNullOrEmpty(attributeValue)) {
                if (isRequired) {
                    throw new ArgumentException(string.Format("Не найден обязательный атрибут (узел = {0}, атрибут = {1})", reader.Name, attributeName));
                }
                else {
                    return null;
                }
            }
            
            try {
                // Invariant culture matches the writers in ActivationResponseDto and
                // UpdateRequestBodyDto. Their format keeps only whole seconds, and the parsed Kind
                // is Unspecified unless the text holds an offset.
                return DateTime.Parse(attributeValue, CultureInfo.InvariantCulture);
            }
            catch (FormatException) {
                throw new ArgumentException(string.Format("Невозможно прочитать дату (узел = {0}, атрибут = {1}, значение = {2})", reader.Name, attributeName, attributeValue));
            }
        }

        #endregion
    }
}
