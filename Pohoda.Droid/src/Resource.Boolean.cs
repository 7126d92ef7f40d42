namespace Pohoda.Droid {
    
    
    // Skipping already declared type: Pohoda.Droid.Resource
    public partial class Resource {
        
        public partial class Boolean {
            
            // aapt resource value: 0x7F020000
            public const int abc_action_bar_embed_tabs = 2130968576;
            
            // aapt resource value: 0x7F020001
            public const int abc_config_actionMenuItemAllCaps = 2130968577;
            
            // aapt resource value: 0x7F020002
            public const int config_materialPreferenceIconSpaceReserved = 2130968578;
            
            // aapt resource value: 0x7F020003
            public const int mtrl_btn_textappearance_all_caps = 2130968579;
            
            /// <summary>
            /// Runs once on first static member access; reading a const field never triggers it.
            /// </summary>
            static Boolean() {
                // The constants are compile-time values copied into callers, so this refresh
                // cannot change them.
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            /// <summary>
            /// Private so this class only holds constants and cannot be instantiated.
            /// </summary>
            private Boolean() {
            }
        }
    }
}
