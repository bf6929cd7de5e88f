namespace ERP.ProductLicensingServer.Messages {
    /// <summary>
    /// Описывает коды завершения получения обновлений
    /// </summary>
    public enum UpdatingErrorCodes {
        /// <summary>
        /// 0 means success. 1002 is not a failure: it reports that the installed package is already
        /// current. Codes 1010–1012 are distinct from each other and from the dictionary codes with
        /// the same numbers.
        /// </summary>
        NoError = 0,
        /// <summary>
        /// В сообщении не найдены нужные данные
        /// </summary>
        BadMessageFormat = 1001,
        /// <summary>
        /// Обновление не требуется
        /// </summary>
        NoUpdateNeeded = 1002,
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
        /// Не найдены данные для обновления в БД обновлений сервера
        /// </summary>
        NoInstallPackage = 1007,
        /// <summary>
        /// Требуется указать ключ лицензии
        /// </summary>
        LicenseKeyRequired = 1008,
        /// <summary>
        /// Срок действия данных лицензии истек
        /// </summary>
        LicenseKeyIsOutdated = 1009,
        /// <summary>
        /// Данные о лицензии равны нулю
        /// </summary>
        LicenseKeyIsNull = 1010,
        /// <summary>
        /// Данные о политике равны нулю
        /// </summary>
        PolicyIsNull = 1011,
        /// <summary>
        /// Данные об активации равны нулю
        /// </summary>
        ActivationIsNul = 1012,
        /// <summary>
        /// The same meaning is 1007 in ActivationErrorCodes, so codes cannot be compared by number
        /// across operations.
        /// </summary>
        ContractNotFound = 1013,
    }
}
