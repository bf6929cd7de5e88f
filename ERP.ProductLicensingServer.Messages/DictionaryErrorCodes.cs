namespace ERP.ProductLicensingServer.Messages {
    /// <summary>
    /// Описывает коды завершения получения словарей.
    /// </summary>
    public enum DictionaryErrorCodes {
        /// <summary>
        /// 0 means success. Codes 1001 and 1003–1006, 1008 and 1009 mean the same as in
        /// UpdatingErrorCodes, but 1002, 1007 and 1010 mean different things. A code must therefore
        /// be read against the request that produced it.
        /// </summary>
        NoError = 0,
        /// <summary>
        /// В сообщении не найдены нужные данные
        /// </summary>
        BadMessageFormat = 1001,
        /// <summary>
        /// Запрошенный словарь не найден на сервере
        /// </summary>
        DictionaryNotFound = 1002,
        /// <summary>
        /// Ключ лицензии не найден в списке допустимых
        /// </summary>
        IncorrectLicenseKey = 1003,
        /// <summary>
        /// Ключ лицензии деактивирован
        /// </summary>
        LicenseKeyIsDeactivated = 1004,
        /// <summary>
        /// Ключ компьютера пользователя не активирован
        /// </summary>
        NotActivatedMachineKey = 1005,
        /// <summary>
        /// Доступ для получения обновлений запрещен
        /// </summary>
        ActivationWasBlocked = 1006,
        /// <summary>
        /// В БД не найдено данных, относящихся к переданным в заявке
        /// </summary>
        NoDbAvailable = 1007,
        /// <summary>
        /// Требуется указать номер лицухи
        /// </summary>
        LicenseKeyRequired = 1008,
        /// <summary>
        /// Срок действия данных лицензии истек
        /// </summary>
        LicenseKeyIsOutdated = 1009,
        /// <summary>
        ///  Словарь переданной категории не найден
        /// </summary>
        DictionaryCategoryNotFound = 1010,
    }
}
