// The attribute indexes that a data class without its own eByte/eShort/eInt/eUInt/eStr falls back to.
public enum eByte { }
public enum eShort { }
public enum eInt { }
public enum eUInt { }
public enum eStr { }
