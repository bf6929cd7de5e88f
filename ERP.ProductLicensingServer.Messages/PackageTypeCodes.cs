namespace ERP.ProductLicensingServer.Messages{
    /// <summary>
    /// Описывает коды типов обновления.
    /// </summary>
    public enum PackageTypeCodes {
        /// <summary>
        /// Создавать пакет обновлений с последними стабильными обновлениями
        /// </summary>
        Stable = 0,
        /// <summary>
        /// Создавать пакет обновлений с обновлениями, которые находятся на стадии бета-тестирования
        /// </summary>
        Beta = 1,
        /// <summary>
        /// Создавать пакет обновлений с обновлениями, которые находятся на стадии альфа-тестирования
        /// </summary>
        Alpha = 2
    }
}
