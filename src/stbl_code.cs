// Main codes of the data tables, by the tables' names (a row's code is Myutility.ConvertCodeToInt(main code, sub code)).
public enum stbl_code
{
	스킬타입테이블 = Define.MC_DATA_SKILLTYPE,
}
