/*
 * Field-only record of one stage's id, name, order, type, flag and memo.
 */
using idol.entity;
using System.Runtime.Serialization.Formatters.Binary;

public class StageOld {
	public int id;
	public string name;
	public int order_no;
	public int stage_type;
	public bool newly;
	public string memo;
}
