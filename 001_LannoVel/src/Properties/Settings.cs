namespace LannoVel.Properties {

    internal sealed partial class Settings {

        /// <summary>
        /// Mono записывает не изменённые настройки пустыми, и при следующем запуске строки
        /// читаются как "": перед сохранением каждое значение присваивается заново.
        /// </summary>
        public override void Save() {
            foreach (global::System.Configuration.SettingsProperty p in this.Properties) {
                this[p.Name] = this[p.Name];
            }
            base.Save();
        }
    }
}
