/*
 * Applies team skills to a shared TeamStatus and maps element codes to marker types and bar
 * colours. setTeamskill handles three skill types. Type 0 boosts idols that match any listed
 * element label, type label or idol id. Type 1 boosts every idol when the whole team shares one
 * element. Type 2 stores the skill in one of two slots. Each boost adds the idol's stat at its
 * current level times (value − 1), truncated to int, to the appeal entry for its element, to team
 * mental or to max stamina. setDoublingHalf adds or removes the same type-0 boost and records the
 * state in isDoublingHalf.
 */
using UnityEngine;
using idol.entity;
using System.Collections.Generic;


public class TeamSkillManager : MonoBehaviour {

    /**
	 * チームスキルとチームステータスを入力すると、チームステータスに影響を与える。
	 */
    public static TeamStatus setTeamskill(TeamSkill teamSkill,TeamStatus teamStatus){

        //●自身の属性・属性値の場合
        if(teamSkill.type==0){
            Debug.Log("DOUBLING:"+teamSkill.idolElementArray);
            //属性値条件を満たすアイドル
			foreach (idol.entity.UserIdol tgtUserIdol in teamStatus.userIdolList) {

                // The checks only ever set isTarget to true, so an idol qualifies if it matches
                // any entry in any of the three lists. When all three lists are empty, no idol is
                // boosted.
                bool isTarget=false;

                if (teamSkill.idolElementArray != string.Empty) {

                    // Entries are split on commas and compared with exact string equality, so
                    // "A,B" gives "A" and "B", but "A, B" gives " B", which matches no label.
                    string[] elementArrayData = teamSkill.idolElementArray.Split (new char[]{ ',' });
                    Debug.Log("elementArrayData:"+elementArrayData[0]);

                    foreach (string data in elementArrayData) {

                        Debug.Log(tgtUserIdol.idol.getElementLabel()+"vs "+data);

                        if (tgtUserIdol.idol.getElementLabel () == data) {
                            isTarget = true;
                        }

                    }


                }

                if (teamSkill.idolTypeArray != string.Empty) {
                
                    string[] elementArrayData = teamSkill.idolTypeArray.Split (new char[]{ ',' });

                    foreach (string data in elementArrayData) {

                        if (tgtUserIdol.idol.getTypeLabel () == data) {
                            isTarget = true;
                        }

                    }
                
                }

                if (teamSkill.idolGroupArray != string.Empty) {

                    string[] elementArrayData = teamSkill.idolGroupArray.Split (new char[]{ ',' });

                    foreach (string data in elementArrayData) {

                        // The group list holds idol ids. Each entry is parsed again for every
                        // idol, and an entry that is not a number makes long.Parse throw.
                        if (tgtUserIdol.idol.id == long.Parse(data)) {
                            isTarget = true;
                        }

                    }
                
                }

                Debug.Log("isTarget:"+isTarget);
                if (isTarget) {

                    //対象に対して、ステータスを(既存*倍率)する。
                    string[] parameterArrayData = teamSkill.parameterArray.Split (new char[]{ ',' });
                    // Each recognised label in parameterArray applies its boost once, a label
                    // listed twice applies it twice, and unknown labels are skipped.
                    foreach (string data in parameterArrayData) {

                        if (data == "アピール") {

                            // lv is 1-based, so level 1 reads idolLvList[0]. lv must be at least 1
                            // and no larger than the list's length.
                            Debug.Log(tgtUserIdol.idol.name+" アピール+"+(int)(tgtUserIdol.idol.idolLvList[tgtUserIdol.lv-1].attack* (float)(teamSkill.value-1)));
                            // Worked example: attack 1000 and value 1.5 give (int)(1000 * 0.5) =
                            // 500, added to the appeal of the idol's own element. Value 2 doubles
                            // the stat, and value 1 adds nothing. The indexer reads before
                            // writing, so appealDic must already hold that marker key.
                            teamStatus.appealDic [TeamSkillManager.changeElementType (tgtUserIdol.idol.element)] 
                            += (int)(tgtUserIdol.idol.idolLvList[tgtUserIdol.lv-1].attack* (float)(teamSkill.value-1));

                        } else if (data == "メンタル") {
                        
                            Debug.Log(tgtUserIdol.idol.name+" メンタル+"+(int)(tgtUserIdol.idol.idolLvList[tgtUserIdol.lv-1].defence* (float)(teamSkill.value-1)));
                            // Mental and max stamina are team-wide totals, not split by element.
                            teamStatus.mental 
                            += (int)(tgtUserIdol.idol.idolLvList[tgtUserIdol.lv-1].defence * (float)(teamSkill.value-1));
                        
                        } else if (data == "HP" || data =="HP") {

                            Debug.Log(tgtUserIdol.idol.name+" HP+"+(int)(tgtUserIdol.idol.idolLvList[tgtUserIdol.lv-1].hp * (float)(teamSkill.value-1)));
                            teamStatus.maxStaminaValue 
                            += (int)(tgtUserIdol.idol.idolLvList[tgtUserIdol.lv-1].hp  * (float)(teamSkill.value-1));
                        }

                    }

                }

            }

        }

        //●3属性一緒の場合
        if(teamSkill.type==1){

            List<int> elementList = new List<int> ();
            bool is3Same = false;
            //3属性一緒の場合
            foreach (idol.entity.UserIdol tgtUserIdol in teamStatus.userIdolList) {
                if (elementList.Contains(tgtUserIdol.idol.element)) {
                    is3Same=false;
                } else {
                    elementList.Add(tgtUserIdol.idol.element);
                }
            }
            // Only the number of distinct elements decides. Elements 2,2,2 give {2} and qualify,
            // while 2,2,3 give {2,3} and do not. An empty team gives a count of 0 and does not
            // qualify.
            is3Same = elementList.Count == 1;
            // Once the team qualifies, every idol is boosted with the same formula as type 0, with
            // no per-idol filter.
            if (is3Same) {

                foreach (idol.entity.UserIdol tgtUserIdol in teamStatus.userIdolList) {

                    //対象に対して、ステータスを(既存*倍率)する。
                    string[] parameterArrayData = teamSkill.parameterArray.Split (new char[]{ ',' });
                    foreach (string data in parameterArrayData) {

                        if (data == "アピール") {

                            Debug.Log(tgtUserIdol.idol.name+" アピール+"+(int)(tgtUserIdol.idol.idolLvList[tgtUserIdol.lv-1].attack* (float)(teamSkill.value-1)));
                            teamStatus.appealDic [TeamSkillManager.changeElementType (tgtUserIdol.idol.element)] 
                            += (int)(tgtUserIdol.idol.idolLvList[tgtUserIdol.lv-1].attack* (float)(teamSkill.value-1));

                        } else if (data == "メンタル") {
                            Debug.Log(tgtUserIdol.idol.name+" メンタル+"+(int)(tgtUserIdol.idol.idolLvList[tgtUserIdol.lv-1].defence* (float)(teamSkill.value-1)));

                            teamStatus.mental 
                            += (int)(tgtUserIdol.idol.idolLvList [tgtUserIdol.lv-1].defence * (float)(teamSkill.value-1));

                        } else if (data == "HP" || data =="HP") {
                            Debug.Log(tgtUserIdol.idol.name+" HP+"+(int)(tgtUserIdol.idol.idolLvList[tgtUserIdol.lv-1].hp * (float)(teamSkill.value-1)));

                            teamStatus.maxStaminaValue 
                            += (int)(tgtUserIdol.idol.idolLvList [tgtUserIdol.lv-1].hp * (float)(teamSkill.value-1));
                        
                        }

                    }

                }
            }
        }

        //●常時の場合
        //チームスキルの付与
        if (teamSkill.type == 2) {
            // The first stored skill fills slot 1 and the next fills slot 2. Any later type-2
            // skill overwrites slot 2.
            if (teamStatus.teamskill1 == null) {
                teamStatus.teamskill1 = teamSkill;
            } else {
                teamStatus.teamskill2 = teamSkill;
            }
        }

        // The same TeamStatus object is changed in place and returned. A skill type other than 0,
        // 1 or 2 leaves it unchanged.
        return teamStatus;

    }

    /**
     * 2倍スキル効果時間延長のチェック
     */

    public static TeamStatus setDoublingHalf(TeamStatus teamStatus,TeamSkill teamSkill,bool set){

        if (set) {
            teamStatus.isDoublingHalf = true;
        } else {
            teamStatus.isDoublingHalf = false;
        }

        Debug.Log ("@@@@@ setDoublingHalf:" + set);

        //●自身の属性・属性値の場合
        if(teamSkill.type==0){

            Debug.Log("DOUBLING:"+teamSkill.idolElementArray);

            //属性値条件を満たすアイドル
            foreach (idol.entity.UserIdol tgtUserIdol in teamStatus.userIdolList) {

                // Targeting repeats setTeamskill's type-0 rules exactly. For any other skill type,
                // only the isDoublingHalf flag changes.
                bool isTarget=false;

                if (teamSkill.idolElementArray != string.Empty) {

                    string[] elementArrayData = teamSkill.idolElementArray.Split (new char[]{ ',' });
                    Debug.Log("elementArrayData:"+elementArrayData[0]);

                    foreach (string data in elementArrayData) {

                        Debug.Log(tgtUserIdol.idol.getElementLabel()+"vs "+data);

                        if (tgtUserIdol.idol.getElementLabel () == data) {
                            isTarget = true;
                        }

                    }


                }

                if (teamSkill.idolTypeArray != string.Empty) {

                    string[] elementArrayData = teamSkill.idolTypeArray.Split (new char[]{ ',' });

                    foreach (string data in elementArrayData) {

                        if (tgtUserIdol.idol.getTypeLabel () == data) {
                            isTarget = true;
                        }

                    }

                }

                if (teamSkill.idolGroupArray != string.Empty) {

                    string[] elementArrayData = teamSkill.idolGroupArray.Split (new char[]{ ',' });

                    foreach (string data in elementArrayData) {

                        if (tgtUserIdol.idol.id == long.Parse(data)) {
                            isTarget = true;
                        }

                    }

                }

                Debug.Log("isTarget:"+isTarget);
                if (isTarget) {

                    //対象に対して、ステータスを(既存*倍率)する。
                    string[] parameterArrayData = teamSkill.parameterArray.Split (new char[]{ ',' });
                    foreach (string data in parameterArrayData) {

                        if (data == "アピール") {

                            // true adds and false subtracts the same truncated amount. A true call
                            // followed by a false call, with the same idols, levels and skill,
                            // cancels exactly. A false call without an earlier true call drops the
                            // stats below their base.
                            if(set){
                                teamStatus.appealDic [TeamSkillManager.changeElementType (tgtUserIdol.idol.element)] 
                                += (int)(tgtUserIdol.idol.idolLvList[tgtUserIdol.lv-1].attack* (float)(teamSkill.value-1));

                            }else{
                                // When set is false, the same (value - 1) bonus is taken off again.
                                teamStatus.appealDic [TeamSkillManager.changeElementType (tgtUserIdol.idol.element)] 
                                -= (int)(tgtUserIdol.idol.idolLvList[tgtUserIdol.lv-1].attack* (float)(teamSkill.value-1));

                            }

                        } else if (data == "メンタル") {

                            if(set){
                                teamStatus.mental 
                                += (int)(tgtUserIdol.idol.idolLvList[tgtUserIdol.lv-1].defence * (float)(teamSkill.value-1));
                            }else{
                                teamStatus.mental 
                                -= (int)(tgtUserIdol.idol.idolLvList[tgtUserIdol.lv-1].defence * (float)(teamSkill.value-1));
                            }

                        } else if (data == "HP" || data =="HP") {

                            if(set){
                                teamStatus.maxStaminaValue 
                                += (int)(tgtUserIdol.idol.idolLvList[tgtUserIdol.lv-1].hp  * (float)(teamSkill.value-1));
                            }else{
                                teamStatus.maxStaminaValue 
                                -= (int)(tgtUserIdol.idol.idolLvList[tgtUserIdol.lv-1].hp  * (float)(teamSkill.value-1));

                            }

                        }

                    }

                }

            }

        }

        // Like setTeamskill, this returns the object it was given, after changing it.
        return teamStatus;

    }

    /// <summary>
    /// Maps element codes to markers: 0 FEATHER, 1 DIAMOND, 2 DROP, 3 STAR, 4 MOON, 5 HEART. Any
    /// other code falls back to DIAMOND through the starting value.
    /// </summary>
    public static MakerTypeEnum changeElementType(int element){

        MakerTypeEnum value= MakerTypeEnum.DIAMOND;

        if (element == 1) {
            value = MakerTypeEnum.DIAMOND;
        } else if (element == 5) {
            value = MakerTypeEnum.HEART;
        } else if (element==4) {
            value = MakerTypeEnum.MOON;
        } else if (element == 0) {
            value = MakerTypeEnum.FEATHER;
        } else if (element == 2) {
            value = MakerTypeEnum.DROP;
        } else if (element == 3) {
            value = MakerTypeEnum.STAR;
        }

        return value;
    }

    /// <summary>
    /// Uses the same element codes as changeElementType: 0 red, 1 blue, 2 green, 3 yellow, 4 purple
    /// (0.63, 0.13, 0.94) and 5 pink (1, 0.5, 0.7). An unknown code stays red.
    /// </summary>
    public static Color setColorBar(int element){

        Color value= Color.red;

        if (element == 1) {
            value = Color.blue;
        } else if (element == 5) {
            value=new Color(1f,0.5f,0.7f,1f);
        } else if (element==4) {
            value = new Color(0.63f,0.13f,0.94f,1f);
        } else if (element == 0) {
            value = Color.red;
        } else if (element == 2) {
            value = Color.green;
        } else if (element == 3) {
            value = Color.yellow;
        }

        return value;

    }

}

/**
 * チームステータス
 */
public class TeamStatus : MonoBehaviour {

    //ステータス
    public List<idol.entity.UserIdol> userIdolList;
    /// <summary>
    /// The current stamina. The skill methods here never change it, only its maximum.
    /// </summary>
    public double staminaValue;///<スタミナ値
    /// <summary>
    /// The stamina cap, raised or lowered by HP boosts.
    /// </summary>
    public double maxStaminaValue;///<スタミナ値

    /// <summary>
    /// Appeal totals per marker type. Before skills are applied, it needs a key for each marker
    /// that the team's elements map to through changeElementType.
    /// </summary>
    public Dictionary<MakerTypeEnum,int> appealDic;
    /// <summary>
    /// The summed mental of the team, changed by メンタル boosts.
    /// </summary>
    public int mental;

    //持っているチームスキル。追加できるのは２種類
    public TeamSkill teamskill1;
    /// <summary>
    /// The second of the two type-2 skill slots, overwritten by each type-2 skill after the first.
    /// </summary>
    public TeamSkill teamskill2;

    /// <summary>
    /// Mirrors the set argument of the last setDoublingHalf call, showing whether that boost is
    /// currently applied.
    /// </summary>
    public bool isDoublingHalf;
}
