/*
 * Fills a static table of tutorial dialogue, one ordered list of lines per story step, when a
 * TutorialMessageManager wakes. Every key is a multiple of 100 from 100 to 4600, but not every
 * multiple is present (700 and 900, for example, are absent). Readers must run after this Awake,
 * and because the Dictionary indexer throws KeyNotFoundException, asking for a step without an
 * entry fails instead of returning an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the assistant's tutorial lines for each story step, keyed by step number, and fills the
/// shared table in Awake.
/// </summary>
public class TutorialMessageManager : MonoBehaviour {

	/// <summary>
	/// Static and shared by every instance; a second Awake on any instance sets the same lines
	/// again.
	/// </summary>
	public static readonly Dictionary<int, List<string>> tutorialMessageDic =
			new Dictionary<int, List<string>>();

	/// <summary>
	/// Each list is built in full before dic[key] = list adds or replaces the entry, and a new List
	/// is made for every step, so no two keys share one list.
	/// </summary>
	private void Awake() {
		// Local alias of the static table; writes through it change tutorialMessageDic itself.
		Dictionary<int, List<string>> dic = tutorialMessageDic;
		List<string> list;
		
		list = new List<string>();
		// Each Add is one message, kept in insertion order; a \n inside a string breaks the line
		// within that single message.
		list.Add("こんにちは　プロデューサー！\nお待ちしておりましたっ！");
		list.Add("今日は新しいオフィス開設の日ですね");
		list.Add("え　私が誰か？　ですって！？");
		list.Add("私は香谷里見（こうたに　さとみ）");
		list.Add("今日からプロデューサーの\nお仕事のお手伝いをさせていただきます");
		list.Add("よろしくお願いしますね♪");
		list.Add("このオフィスでアイドルグループを結成して\n歌をプロデュースして　有名になって");
		list.Add("ゆくゆくは日本一の音楽事務所に！");
		list.Add("・・・なれたらいいですねー");
		list.Add("あ！もうアイドルたちが集まっているみたい\nステージの準備にとりかからないと！");
		dic[100] = list;
		
		// Single-line steps such as 200 and 300 still get their own list, so readers can treat
		// every value as a list.
		list = new List<string>();
		list.Add("さあプロデューサー！\nステージに行きましょう");
		dic[200] = list;
		
		list = new List<string>();
		list.Add("最初のステージを選んでください");
		dic[300] = list;
		
		list = new List<string>();
		list.Add("ステージでは各地で行われているライブに\n参加することができます\n");
		list.Add("最初のライブを選んでください");
		dic[400] = list;
		
		list = new List<string>();
		list.Add("あなたのグループを助ける\nゲストを選んでください\nゲストは毎回選ぶことができますよ");
		dic[500] = list;

		list = new List<string>();
		list.Add("演奏中はアイドルの曲に合わせて\nディスクをタップします");
		list.Add("ディスクが３つのサークルに重なった\nタイミングでサークルをタップしてください");
		dic[600] = list;
		

		// Entry 800 holds two lines.
		list = new List<string>();
		list.Add("クリアです！　おめでとうございます！");
		list.Add("演奏で手に入れたアイドルがリザーブされます\nリザーブはライブをクリアすると手に入りますよ");
		dic[800] = list;

		// Entry 1000 gets twelve lines from three runs of Add calls on one list; the blank lines
		// between runs do not split it into separate entries.
		list = new List<string>();
		list.Add("演奏中はHPが少しずつ減っていきます\nMISSでもHPが減るので注意です");
		list.Add("HPが0になると演奏失敗と\nなってしまいます・・・");
		list.Add("でも連続でタップに成功（5combo以上）\nすればHPが回復します");
		
		list.Add("ライブをクリアするには　それぞれの曲で\nスコアランクＣを達成しなければいけません\nこれをクリアノルマと言います");
		list.Add("ノルマは画面の上に表示されています\nスコアランクＣを達成すると・・・");
		list.Add("時間によるＨＰの減少が止まり\nクリアがしやすくなります");
		list.Add("クリアランクＣを達成せずに曲が終わって\nしまっても　演奏失敗になってしまうので\nスコアを稼ぐのも重要ということですね");
		list.Add("スコアを稼ぐには　アイドルのアピール\nが必要です");
		list.Add("アピールが高ければ高いほど\nアピールの色に対応したディスクを\n消した時に多くのスコアを獲得できます");
		list.Add("うまく演奏しているのにクリアできない\n時は　アイドルを入れ替えたり\nアイドルを成長させて再挑戦しましょう");
		
		list.Add("ちなみに　今回のチュートリアルでは\nHPの減少はありません");
		list.Add("このライブでは演奏失敗はないので\n落ち着いて　基本操作を覚えましょうね");
		dic[1000] = list;

		list = new List<string>();
		list.Add("「長押しディスク」はつながったディスクが\n終わるまでサークルを押したままにします");
		list.Add("「やじるしディスク」は　やじるしの方向に\nディスクをフリックします（画面を押した\nまま、指をやじるしの方向にずらす）");
		dic[1500] = list;
		
		// Entry 1700 is the longest, fifteen lines, likewise added in three runs to the same list.
		list = new List<string>();
		list.Add("ライブの最後は　ロングバージョンの曲\nを演奏してライバルと勝負します");
		list.Add("ここでは「ジャストディスク」が出現\nぴったりのタイミングでタップしなければ\nMISSとなる難しいディスクです");
		list.Add("「ジャストディスク」をMISSすると\nライバルからHPに手痛いダメージを受けます\nこれは・・・きびしいですね・・・");
		list.Add("「ジャストディスク」は　通常のディスクに\n紛れて現われる　黒いディスクです\nこのディスクは確実に成功させたいですね");
		
		list.Add("ディスクを消した時に　スコアを獲得する\nのと同時に　その色に応じたアイドルの\nスキルが使えるようになります");
		list.Add("スキルゲージは　画面下のアイドルの\nアイコンに表示されています");
		list.Add("ディスクをたくさん消して　ゲージが\nいっぱいになるとスキルが使用できます");
		list.Add("スキルを使うにはアイドルのアイコンを\n上にフリックします（アイコンを指で\n押したまま上の方向にずらす）");
		list.Add("スキルを使って　ライバルとの\nライブバトルを有利に進めましょう");
		
		list.Add("ライブのコツをまとめると・・");
		list.Add("なるべく高いアピールのアイドルを\nグループに入れて高得点を目指す");
		list.Add("ＨＰが足りないようなら　高いＨＰの\nアイドルをグループに入れる");
		list.Add("ピンチの時は　スキルを使って大逆転！");
		list.Add("ということになります");
		list.Add("大丈夫！　プロデューサーの育てた\nアイドルなら　どんなライバルが\n出てきてもへっちゃらですよ！");
		dic[1700] = list;

		list = new List<string>();
		list.Add("ライブクリア！　やりましたね！");
		list.Add("リザーブされていたアイドルが\n手に入りましたよ！");
		list.Add("「ステージ」でライブをクリアすると\nリザーブされたアイドルやアイテムが\n手に入ります");
		list.Add("ライブも成功して\nアイドルとも出会えるなんて\nなんだかお得な気分です");
		dic[2300] = list;

		list = new List<string>();
		list.Add("ライブで勝ち抜くには　もっと才能のある\nアイドルが必要かもしれません");
		list.Add("そこでプロデューサー、\n「スカウト」をやってみませんか？");
		list.Add("「スカウト」は、眠れる才能を見つけ出す\nアイドルのスカウトオーディションです");
		list.Add("準備は私が整えておきました\nさあ、「スカウト」に行ってみましょう");
		dic[2600] = list;

		list = new List<string>();
		list.Add("スカウトには\nアイドロップを使うレアスカウトと\nフレンドポイントを使う\nノーマルスカウトがあります");
		list.Add("他にもスペシャルなスカウトが\nあるということですが");
		list.Add("難しいことは置いといて\nスカウトをやってみましょう");
		dic[2700] = list;

		list = new List<string>();
		list.Add("ななななな！　なんと！\nこんなすてきなアイドルがいたなんて！");
		list.Add("スカウト恐るべしですね");
		list.Add("これで我がオフィスも戦力アップ間違いなしですよ");
		dic[2800] = list;

		list = new List<string>();
		list.Add("ホームを選択してください");
		dic[2900] = list;

		list = new List<string>();
		list.Add("新しいアイドルをグループに入れましょう\nグループ編成を行うには\nオフィスを選択してください");
		dic[3000] = list;

		list = new List<string>();
		list.Add("グループ編成を選択してください");
		dic[3100] = list;

		list = new List<string>();
		list.Add("グループ編成では\nオフィスにいるアイドル同士で\nグループを組ませることができます");
		list.Add("４人より少ないグループだと\nライブに負けやすくなります\nなるべく４人でグループを組みましょう");
		dic[3200] = list;

		// Entry 3300 has eight lines, added in two runs.
		list = new List<string>();
		list.Add("グループ編成ができました");
		list.Add("新しいグループがステージで\nどんな活躍をするか楽しみですね！");
		list.Add("「ステージ」をプレイし\n「スカウト」で獲得したアイドルを\n「オフィス」で育成やグループ編成");
		list.Add("育てたグループを使って\n再び「ステージ」へ！");
		
		list.Add("これで大まかな流れはわかって\nいただけたと思います");
		list.Add("ほかに　何かわからないことや\n困ったことがあったら「メニュー」の\nヘルプも読んでくださいね");
		list.Add("プロデューサーのアイドルを\n育成して　アイドル界の星を\n目指しちゃいましょう！");
		list.Add("私も　お手伝いしますから\nいっしょに　がんばりましょうね！");
		dic[3300] = list;
		
		// Entries from 3400 to 4600 hold one or two lines each. 3400 is also the story step that
		// MenuEtcManager.onCompleteRestart stores after a transfer.
		list = new List<string>();
		list.Add("スペシャルステージでは\n曜日限定や期間限定の特別なステージに\nチャレンジすることができます");
		dic[3400] = list;

		list = new List<string>();
		list.Add("オフィスでは　アイドルのグループを\n組んだり特訓によって育成を\n行うことができます");
		dic[3500] = list;

		list = new List<string>();
		list.Add("グループ編成では\nアイドルのグループを組み替えることができます");
		dic[3600] = list;

		list = new List<string>();
		list.Add("強化特訓では\n他のアイドルを使って\nアイドルのレベルアップができます");
		dic[3700] = list;
		
		list = new List<string>();
		list.Add("ベースとなるアイドルが成長する代わりに\n使用されたアイドルはいなくなってしまいます\nよく確認してから特訓を開始してくださいね");
		dic[3800] = list;

		list = new List<string>();
		list.Add("進化特訓では\n特定のアイドルを使ってベースのアイドルを\n一段上のアイドルにすることができます");
		dic[3900] = list;

		list = new List<string>();
		list.Add("ベースとなるアイドルが進化する代わりに\n使用されたアイドルはいなくなってしまいます\nよく確認してから特訓を開始してくださいね");
		dic[4000] = list;

		list = new List<string>();
		list.Add("所属確認は\nオフィスにいるアイドルを見ることができます");
		dic[4100] = list;

		list = new List<string>();
		list.Add("アイドル移籍は\nアイドルを手放して代わりにコインを得ることができます");
		dic[4200] = list;

		list = new List<string>();
		list.Add("プレゼントボックスには\n様々なプレゼントが届きます");
		list.Add("新しいプレゼントが届いてたら\n確認してみてくださいね");
		dic[4300] = list;

		list = new List<string>();
		list.Add("ショップでは\nAPを回復させるアイドロップを\n購入することができます");
		list.Add("アイドロップを使うことで\nAPを回復したり\nレアスカウトをすることができます");
		dic[4400] = list;

		list = new List<string>();
		list.Add("スカウトでは\n新しいアイドルをスカウトオーディションで\n手に入れることができます");
		dic[4500] = list;

		// Entry 4600 is the list MenuEtcManager.Start passes to SetNaviWindow on the first menu
		// visit.
		list = new List<string>();
		list.Add("メニューでは\nアイドリズムの設定を変更したり\n操作方法を確認することができます");
		dic[4600] = list;
	}

}
