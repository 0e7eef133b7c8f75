/*
 * Hooks the generated settings class so that, just before every save, each property is assigned
 * its own current value. The constructor attaches the handler once per instance.
 */
namespace ReinsNippou2011.Properties {
    
    // このクラスでは設定クラスでの特定のイベントを処理することができます:
    //  SettingsSaving イベントは、設定値が保存される前に発生します。
    internal sealed partial class Settings {
        
        public Settings() {
            this.SettingsSaving += this.SettingsSavingEventHandler;
        }
        
        private void SettingsSavingEventHandler(object sender, System.ComponentModel.CancelEventArgs e) {
            // Mono の Save は既定値のままの設定を空で書くので、保存の前にすべての値を設定し直しておく。
            foreach (global::System.Configuration.SettingsProperty property in this.Properties) {
                this[property.Name] = this[property.Name];
            }
        }
    }
}
