/*
 * Holds Korean and Japanese UI text keyed by the English text itself, and picks a variant from
 * DataManager.language. Init fills the shared static dictionary once. Text(string) looks up a key
 * and falls back to the key itself for any other language or for a missing entry, so English needs
 * no table of its own. Text(DictStringType) returns a language-specific format string for a few
 * placeholder messages and leaves the substitution to the caller. Init must run before
 * Text(string) can return translations; until then every Korean or Japanese lookup logs and
 * returns its key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class Locale
{
	/// <summary>
	/// Guard so Init fills dict only once; running the Add calls a second time would hit keys
	/// already present, and Dictionary.Add throws ArgumentException on those.
	/// </summary>
	private static bool isInited = false;
	/// <summary>
	/// Shared by all callers, it maps English source text to a two-element array: index 0 is Korean
	/// and index 1 is Japanese. It is public, so other code can read it or add entries directly.
	/// </summary>
	public static Dictionary<string, string[]> dict = new Dictionary<string, string[]>();

	/// <summary>
	/// Every entry goes in with Add, so each key in this list must appear only once; a repeated key
	/// throws partway through the list.
	/// </summary>
	public static void Init()
	{
		if( isInited ) return;
		// The flag is set before filling starts, so if an Add throws, dict stays half filled and
		// later calls return at once without retrying.
		isInited = true;



		// Keys match only exactly, with case, punctuation and embedded "\r\n" breaks included, so
		// the string a caller passes to Text must equal the key character for character.
		dict.Add("Connect to server failed. Try to connect again.", new string[]{ "서버 접속에 에러가 발생했습니다.\r\n잠시 후 다시 접속해보세요.", "サーバーの接続にエラーが発生しました.\r\nしばらくして再度接続してください." });
		dict.Add("Try to connect", new string[]{ "접속 재시도", "再接続" });
		dict.Add("Download Now", new string[]{ "지금 다운로드", "今すぐダウンロード" });
		dict.Add("The latest version available.", new string[]{ "새 버전 다운로드가 가능합니다.", "新しいバージョンのダウンロードが可能です."  });
		dict.Add("Download", new string[]{ "다운로드", "ダウンロード" });
		dict.Add("You have to download the latest version.", new string[]{ "새 버전을 다운로드해야 합니다.", "新しいバージョンをダウンロードする必要があります."  });
		// This key spans three lines joined by "\r\n"; a caller that uses bare "\n" misses the
		// entry and gets the English text back.
		dict.Add("It is changed into Mini RPG.\r\nWould you like to get the new game now?\r\n(* Keep your game data)", new string[]{ "미니 RPG로 변경됐습니다.\r\n새로운 게임을 지금 받을까요?\r\n(* 게임 데이터 유지)", "ミニRPGに変更されました.\r\n新しいゲームを今得るか？\r\n(* ゲームデータ保持)"  });

		//캐릭터
		dict.Add("Duran",  new string[]{ "듀란", "デュラン" });
		dict.Add("Klein",  new string[]{ "클레인", "クレイン" });
		dict.Add("Kaishu",  new string[]{ "카이슈", "カイ" });
		dict.Add("Margar",  new string[]{ "마르가르", "マルガル" });
		dict.Add("Leucine",  new string[]{ "루신", "ルーシン" });
		dict.Add("Eascal",  new string[]{ "애스칼", "アッシュカール" });
		dict.Add("Jaycle",  new string[]{ "제이클", "ジェイクール" });
		dict.Add("Martin",  new string[]{ "마르틴", "マルティン" });
		dict.Add("Kai",  new string[]{ "카이", "カイ" });
		dict.Add("Crobie",  new string[]{ "크로비", "クロビ" });
		dict.Add("Case",  new string[]{ "케이스", "ケース" });
		dict.Add("Terrsmith",  new string[]{ "테르스미스", "テルスミス" });
		dict.Add("Torenc",  new string[]{ "토렌크", "トレンク" });
		dict.Add("Barrtom",  new string[]{ "바르톰", "バルトム" });
		dict.Add("Telon",  new string[]{ "테론", "ティロン" });
		dict.Add("Milen",  new string[]{ "미렌", "ミレン" });
		dict.Add("Syuiki",  new string[]{ "슈이키", "シューイキ" });
		dict.Add("Rara",  new string[]{ "라라", "ララ" });
		dict.Add("Liseulei",  new string[]{ "리스레이", "リスレイ" });
		dict.Add("Christine",  new string[]{ "크리스틴", "クリスティン" });
		dict.Add("Warrior",  new string[]{ "전사", "戦士" });
		dict.Add("Mage",  new string[]{ "마법사", "魔法師" });
		dict.Add("Archer",  new string[]{ "궁수", "射手" });
		dict.Add("Dealer",  new string[]{ "딜러", "攻撃者" });
		dict.Add("Healer",  new string[]{ "힐러", "治療師" });
		dict.Add("Tanker",  new string[]{ "탱커", "守護者" });
		dict.Add("Buffer",  new string[]{ "버퍼", "助け者" });


		dict.Add("Sword Strike",  new string[]{ "난타", "ナンタ" });
		dict.Add("Lightning",  new string[]{ "뇌격", "雷撃" });
		dict.Add("Smash",  new string[]{ "영웅의 일격", "英雄の一撃" });
		dict.Add("Ground Impact",  new string[]{ "지면 강타", "地面強打" });
		dict.Add("Provocation",  new string[]{ "광역 도발", "広域挑発" });
		dict.Add("Team Heal",  new string[]{ "광역 힐", "広域治療" });

		dict.Add("Fireball",  new string[]{ "화염구", "炎口" });
		dict.Add("Blackhole",  new string[]{ "블랙홀", "ブラックホール" });
		dict.Add("Lightning Ball",  new string[]{ "라이트닝 볼", "ライトニングボール" });
		dict.Add("Starfall",  new string[]{ "섬광", "流星" });
		dict.Add("Corpse Explosion",  new string[]{ "시체 폭발", "死体爆発" });
		dict.Add("Blind",  new string[]{ "블라인드", "ブラインド" });

		dict.Add("Magical Arrow",  new string[]{ "신비한 화살", "魔法の矢" });
		dict.Add("Holy Defense",  new string[]{ "황금 방패", "魔法の盾" });
		dict.Add("Divine Shield",  new string[]{ "빛의 보호막", "光の保護膜" });
		dict.Add("Multishot",  new string[]{ "멀티샷", "マルチショット" });
		dict.Add("Burning Arrow",  new string[]{ "불화살", "火矢" });
		dict.Add("Explosion Arrow",  new string[]{ "폭발 화살", "爆発矢" });

		dict.Add("Critical Buff",  new string[]{ "크리티컬 버프", "クリティカル\u00A0バフ"});

		dict.Add("Cool Time", new string[]{ "쿨타임", "クールタイム" });
		dict.Add("Sec", new string[]{ "초", "秒" });
		dict.Add("Buff", new string[]{ "버프", "バフ" });
		dict.Add("Debuff", new string[]{ "디버프", "デバフ" });
		dict.Add("Damage", new string[]{ "데미지", "ダメージ" });
		dict.Add("Heal", new string[]{ "힐량", "ヒール量" });
		dict.Add("Divine", new string[]{ "무적", "無敵" });

		dict.Add("Attack",  new string[]{ "공격력", "攻撃力" });
		dict.Add("SpellPower",  new string[]{ "주문력", "注文力" });
		dict.Add("Vitility",  new string[]{ "체력", "体力" });
		dict.Add("Defence",  new string[]{ "방어력", "防御力" });
		dict.Add("Evade",  new string[]{ "회피율", "回避率" });
		dict.Add("Regen",  new string[]{ "체력재생", "体力再生" });
		dict.Add("Critical",  new string[]{ "크리티컬", "クリティカル" });
		dict.Add("Haste",  new string[]{ "공속", "攻撃速度" });
		// "Cooltime" here and "Cool Time" above are separate keys, as are "SpellPower" and "Spell
		// Power"; lookups respect spaces and case, so each spelling a caller uses needs its own
		// entry.
		dict.Add("Cooltime",  new string[]{ "쿨타임", "クールタイム" });
		dict.Add("Resist",  new string[]{ "저항력", "抵抗力" });
		dict.Add("Spell Power",  new string[]{ "주문력", "注文力" });
		dict.Add("Team Critical",  new string[]{ "아군 크리티컬", "味方クリティカル" });
		dict.Add("Duration", new string[]{ "지속시간", "持続時間" });
		dict.Add("Team Damage Decrease", new string[]{ "팀 데미지 감소", "チームのダメージ減少" });

		//스테이터스 창
		dict.Add("Team", new string[]{ "팀관리", "Team" });
		dict.Add("Add", new string[]{ "추가", "追加" });
		dict.Add("Assign Unit", new string[]{ "유닛 배치", "ユニット配置" });
		dict.Add("Unassign Unit", new string[]{ "유닛 배치 해제", "ユニット配置解除" });
		dict.Add("Power", new string[]{ "총 전투력", "総戦闘力" });
		dict.Add("Bonus Power", new string[]{ "보너스 전투력", "ボーナス戦闘力" });
		dict.Add("Hire", new string[]{ "고용", "雇用" });
		dict.Add("HP Regen", new string[]{ "체력회복", "体力回復" });
		dict.Add("Attack Speed", new string[]{ "공격속도", "攻撃速度" });
		dict.Add("Skill CoolTime", new string[]{ "스킬 쿨타임", "スキルクールタイム" });
		dict.Add("Stamina", new string[]{ "체력", "体力" });
		dict.Add("Now",      new string[]{ "현재", "現在" });
		dict.Add("Level",      new string[]{ "레벨", "レベル" });
		dict.Add("Upgrade",  new string[]{ "업그레이드", "アップグレード" });
		dict.Add("Revival:", new string[]{ "부활:", "復活:" });
		dict.Add("Stat",  new string[]{ "스텟", "ステータス" });
		dict.Add("Skill", new string[]{ "스킬", "スキ" });

		//인벤토리창
		dict.Add("Inventory", new string[]{ "인벤토리", "インベントリ" });
		// The translation matches the key, but the entry is still needed so a Korean or Japanese
		// lookup finds it and does not log a miss.
		dict.Add("PvP",  new string[]{ "PvP", "PvP" });

		dict.Add("Free\r\nCharge",  new string[]{ "무료충전", "無料充電" });
		dict.Add("Store",  new string[]{ "상점", "ストア" });
		dict.Add("Learn",  new string[]{ "배우기", "学ぶ" });
		dict.Add("Expand Slot:",  new string[]{ "인벤토리 확장:", "インベントリの\r\n拡張:" });
		dict.Add("Upgrade Item",  new string[]{ "아이템 강화", "アイテム強化" });
		dict.Add("Equip",  new string[]{ "장비 착용", "装置着用" });
		dict.Add("Extract Magic",  new string[]{ "마력 추출", "馬力抽出" });
		dict.Add("Delete",  new string[]{ "아이템 삭제", "アイテムの削除" });
		dict.Add("Open",  new string[]{ "아이템 열기", "アイテムの開く" });
		dict.Add("Show Roulette",  new string[]{ "룰렛 열기", "ルーレット開く" });
		dict.Add("You can get the daily reward.",  new string[]{ "출석 보상으로 룰렛을 돌리고 보석을 받으세요^^" ,"出席補償としてルーレットを回し宝石を受けてください" });
		dict.Add("Spin!",  new string[]{ "돌리기!", "回す!" });
		dict.Add("Get Jewel:",  new string[]{ "보석 받기:", "宝石受け取る:" });

		//PvP
		dict.Add("Reward",  new string[]{ "승리 보상", "勝利の補償" });
		dict.Add("Search", new string[]{ "상대 찾기", "相手探し" });
		dict.Add("Searching", new string[]{ "찾는 중", "探し中" });
		dict.Add("Jewel", new string[]{ "보석", "宝石" });
		dict.Add("Gold", new string[]{ "골드", "ゴールド" });
		dict.Add("Heart", new string[]{ "하트", "ハート" });
		// Quantity labels are whole-string keys, so each amount needs its own entry; a label built
		// at runtime finds a translation only if it equals one of these keys exactly.
		dict.Add("Jewel 100", new string[]{ "보석 100개", "宝石100個" });
		dict.Add("Jewel 1,000", new string[]{ "보석 1,000개", "宝石1,000個" });
		dict.Add("Jewel 3,000", new string[]{ "보석 3,000개", "宝石3,000個" });
		dict.Add("Jewel 5,000", new string[]{ "보석 5,000개", "宝石5,000個" });
		dict.Add("Jewel 10,000", new string[]{ "보석 10,000개", "宝石10,000個" });
		dict.Add("Jewel 15,000", new string[]{ "보석 15,000개", "宝石15,000個" });
		dict.Add("Jewel 20,000", new string[]{ "보석 20,000개", "宝石20,000個" });
		dict.Add("1,000 Gold", new string[]{ "1,000 골드", "1,000 ゴールド" });
		dict.Add("10,000 Gold", new string[]{ "10,000 골드", "10,000 ゴールド" });

		dict.Add("Heart 1", new string[]{ "하트 1개", "ハート 1個" });
		dict.Add("Bonus: +10", new string[]{ "보너스: 10개", "ボーナス: 10個" });
		dict.Add("Bonus: +50", new string[]{ "보너스: 50개", "ボーナス: 50個" });
		dict.Add("Bonus: +300", new string[]{ "보너스: 300개", "ボーナス: 300個" });
		dict.Add("Bonus: +1,000", new string[]{ "보너스: 1,000개", "ボーナス: 1,000個" });
		dict.Add("Bonus: +3,000", new string[]{ "보너스: 3,000개", "ボーナス: 3,000個" });
		dict.Add("Bonus: +6,000", new string[]{ "보너스: 6,000개", "ボーナス: 6,000個" });
		dict.Add("Bonus: +10,000", new string[]{ "보너스: 10,000개", "ボーナス: 10,000個" });
		// Price labels are keys too: under Korean or Japanese the dollar figure is replaced by a
		// fixed local-currency string, and under any other language the key, for example "0.99$",
		// is shown unchanged.
		dict.Add("0.99$", new string[]{ "1,000원", "99¥" });
		dict.Add("8.42$", new string[]{ "9,800원", "949¥" });
		dict.Add("25.61$", new string[]{ "29,800원", "2,884¥" });
		dict.Add("42.80$", new string[]{ "49,800원", "4,820¥" });
		dict.Add("85.78$", new string[]{ "99,800원", "¥9,659" });
		dict.Add("128.75$", new string[]{ "149,800원", "14,499¥" });
		dict.Add("171.73$", new string[]{ "199,800원", "19,338¥" });


		//설정창
		dict.Add("Ranking",  new string[]{ "랭킹", "ランキング" });
		dict.Add("View",  new string[]{ "보기", "見る" });
		dict.Add("Achievement",  new string[]{ "업적", "業績" });
		dict.Add("Music",  new string[]{ "음악", "音楽" });
		dict.Add("Sound",  new string[]{ "효과음", "効果音" });
		dict.Add("On",  new string[]{ "켜기", "オン" });
		dict.Add("Off",  new string[]{ "끄기", "オフ" });
		dict.Add("Write Review",  new string[]{ "평가 남기기", "評価を残す" });
		dict.Add("Review",  new string[]{ "평가", "評価" });
		dict.Add("If you write a review, you can receive 100 gems.",  new string[]{ "* 평가를 하시면 보석 100개를 지급해드려요^^\r\n5점을 주시면 확인 후 추가로 100개를 더 지급해드립니다.", "評価を残すと、宝石100個を支給しています." });
		dict.Add("Google Play Login",  new string[]{ "Google Play 계정 로그인", "Google Playアカウントのログイン" });
		dict.Add("Connected",  new string[]{ "연결됨" , "接続中" });
		dict.Add("Login",  new string[]{ "로그인", "ログイン" });
		dict.Add("Restart", new string[]{ "다시 시작", "再開始" });

		//메시지박스
		dict.Add("Unfortunately you are annihilated.\r\nWhat do you want to do?", new string[]{ "안타깝게도 전멸했습니다. 어떻게 할까요?", "残念ながら全滅しました.どうしますか?" });
		dict.Add("Start again from the first stage", new string[]{ "첫 스테이지부터 다시 시작", "最初のステージから再開始" });
		dict.Add("Do you want to buy the slot?", new string[]{ "슬롯을 구입할까요?", "スロットを買いますか?" });
		dict.Add("Do you want to buy the character?", new string[]{ "캐릭터를 구입할까요?", "キャラクターを買いますか?" });
		dict.Add("Do you want to upgrade the skill?", new string[]{ "스킬을 업그레이드 할까요?", "スキルをアップグレードしますか?" });
		dict.Add("You have not enough jewel.\r\nDo you want to get more?", new string[]{ "보석이 부족합니다. 더 구매할까요?", "宝石が不足してします.もっと買いますか?" });
		dict.Add("Enter Shop", new string[]{ "상점으로 이동", "商店に行く" });
		dict.Add("Confirm", new string[]{ "확인", "確認" });
		dict.Add("Quit", new string[]{ "종료", "終了" });
		dict.Add("Do you want to quit?", new string[]{ "정말로 종료할까요?", "本当に終了しますか?" });
		dict.Add("Not enough jewel.", new string[]{"보석이 부족해요.", "宝石が不足してします."});
		dict.Add("Change formation", new string[]{"유닛 배치 변경", "ユニット配置変更"});
		dict.Add("We couldn't find a suitable opponent.", new string[]{"적당한 상대를 찾지 못했어요.", "適切な相手が見つけませんでした."});
		dict.Add("You should assign on the slot at least one more unit.", new string[]{"슬롯에 하나 이상의 유닛을 배치해야합니다.", "スロットに1つ以上のユニットを配置する必要があります."});
		dict.Add("The fewer units placed in the unit slot.\r\n* Require 4 or more units.", new string[]{"유닛 슬롯에 배치된 유닛이 적어요.\r\n* 최소 필요 유닛 수: 4", "ユニットスロットに配置されたユニットが少ないです.\r\n* 最小必要ユニット数： 4"});
		dict.Add("The fewer units placed in the unit slot.\r\n* Require 6 or more units.", new string[]{"유닛 슬롯에 배치된 유닛이 적어요.\r\n* 최소 필요 유닛 수: 6", "ユニットスロットに配置されたユニットが少ないです.\r\n* 最小必要ユニット数： 6"});
		dict.Add("Stage Clear Reward", new string[]{"스테이지 클리어 보너스", "ステージクリアボーナス"});

		dict.Add("Unit Stat", new string[]{"유닛 스탯", "ユニットステータス"});


		// Single-letter unit keys: under Korean, Text("m") gives "분", and under Japanese it gives
		// "分".
		dict.Add("m", new string[]{"분", "分"});
		dict.Add("s", new string[]{"초", "秒"});

		dict.Add("Not enough battle power.", new string[]{"전투력 20 이상부터 참여 가능해요.", "戦闘力20以上から参加可能です."});
		// The translations run to three lines while the key is a short question, so English
		// players see only that question and Korean or Japanese players get the longer text.
		dict.Add("Do you want to assign?", new string[]{"배치된 유닛을 교체 할까요?\r\n교체 시 유닛 배치 창을 닫으면\r\n이전 스테이지 부터 다시 시작합니다.", "配置されたユニットを交換したいですか\r\nを交換する際ユニットの配置ウィンドウを閉じると、\r\n以前ステージから再開始します."});
		dict.Add("Do you want to unassign?", new string[]{"배치된 유닛을 슬롯에서 해제할까요?\r\n슬롯에서 해제하고, 유닛 배치 창을 닫으면\r\n이전 스테이지 부터 다시 시작합니다.", "配置されたユニットをスロットから解除しますか?\r\nスロットから解除して、ユニットの配置ウィンドウを閉じると、\r\n以前ステージから再開始します."});

		dict.Add("Show AD", new string[]{ "광고보기", "広告を見る" });
		dict.Add("Get Jewel", new string[]{ "보석 받기", "宝石を受け取る" });
		dict.Add("Get Gold", new string[]{ "골드 받기", "ゴールドを受け取る" });
		dict.Add("You will get the 30 jewels when see the advertisement.", new string[]{ "광고를 보시면 보석 30개를 지급해드려요.", "広告を見れば宝石30個を支給してます." });
		dict.Add("You will get the 300 golds when see the advertisement.", new string[]{ "광고를 보시면 300골드를 지급해드려요.", "広告を見ればゴールド300個を支給してます." });


		dict.Add("Daily Quest", new string[]{ "일일 퀘스트", "デイリークエスト" });
		dict.Add("Kill", new string[]{ "적 처치", "的 処置" });
		// An entry with {0} is a template: Text returns the translated template, and the caller
		// then fills it, as in string.Format(Locale.Text(key), 50). The key holds {0} too, so the
		// English fallback formats the same way.
		dict.Add("If you complete a quest, you can get the {0} jewels.", new string[]{ "퀘스트를 완료하면 보석 {0}개를\r\n받을 수 있어요.", "クエストを完了すると、宝石{0}個を\r\n受けることができます." });

		dict.Add("Items upgrading material.", new string[]{ "아이템 강화 재료", "アイテム強化材料" });
		dict.Add("ea", new string[]{ "개", "個" });

		dict.Add("lv", new string[]{ "레벨", "レベル" });
		dict.Add("Light Shoes", new string[]{ "가벼운 신발", "軽い靴" });
		dict.Add("Light Robe", new string[]{ "가벼운 로브", "軽いローブ" });
		dict.Add("Light Pants", new string[]{ "가벼운 바지", "軽いパンツ" });
		dict.Add("Light Hat", new string[]{ "가벼운 모자", "軽い帽子" });
		dict.Add("Light Glove", new string[]{ "가벼운 장갑", "軽い手袋" });
		dict.Add("Light Belt", new string[]{ "가벼운 벨트", "軽いベルト" });
		dict.Add("Noble Seal", new string[]{ "고결한 인장", "高潔な引張" });
		dict.Add("Ruby Ring", new string[]{ "루비 반지", "ルビーの指輪" });
		dict.Add("Long Sword", new string[]{ "장검", "長剣" });
		dict.Add("Wooden Wand", new string[]{ "나무 완드", "木ワンド" });
		dict.Add("Wooden Bow", new string[]{ "나무 활", "木の弓" });
		dict.Add("Wooden Shield", new string[]{ "나무 방패", "木の盾" });

		dict.Add("Wood", new string[]{ "나무", "木" });
		dict.Add("Bronze Ore", new string[]{ "청동 주괴", "青銅バー" });
		dict.Add("Essence", new string[]{ "정수", "整水" });
		dict.Add("Gem", new string[]{ "보석", "宝石" });

		dict.Add("Wooden Create", new string[]{ "나무 상자", "木の箱" });
		dict.Add("It contains the treasure.", new string[]{ "보물이 들어있어요.", "宝物が入っています." });
		dict.Add("Do you want to extract the magic?", new string[]{ "마력을 추출할까요?\r\n추출 시 아이템은 파괴됩니다.", "魔力を抽出したいですか?\r\n抽出時,アイテムは破壊されます." });
		dict.Add("Do you want to delete the item?", new string[]{ "아이템을 버릴까요?", "アイテムを捨てますか?" });
		dict.Add("You got the {0} essences.", new string[]{ "정수 {0}개를 얻었습니다.", "整水{0}個を獲得しました." });
		// The English key puts {1} before {0}, while both translations put {0} first; the index
		// numbers stay tied to the same arguments, so one argument order from the caller reads
		// correctly in every language.
		dict.Add("You got the {1} {0}.", new string[]{ "{0} {1}개를 얻었습니다.", "{0} {1}個を獲得しました" });

		dict.Add("Do you want to upgrade the item?", new string[]{ "아이템을 업그레이드 할까요?", "アイテムをアップグレードしますか?" });
		dict.Add("Success", new string[]{ "성공 확률", "成功確率" });
		dict.Add("The item upgrade was successful.", new string[]{ "아이템 강화에 성공했어요.", "アイテムの強化に成功しました." });
		dict.Add("The item upgrade was failed.", new string[]{ "아이템 강화에 실패했어요.", "アイテムの強化に失敗しました." });

		dict.Add("You have not enough items for the item upgrade.\r\nDo you want to buy them?", new string[]{ "아이템 강화를 하기 위한 아이템이 부족합니다.\r\n보석으로 구매할까요?", "アイテム強化をするためのアイテムが不足しています.\r\n宝石で購入したいですか?" });
		dict.Add("Purchase", new string[]{ "구매", "購入" });
		dict.Add("Inventory is full.\r\nYou have to make a empty item slot to your inventory.", new string[]{ "인벤토리에 아이템을 추가할 공간이 없습니다.\r\n인벤토리를 정리하고 다시 시도해주세요.", "インベントリにアイテムを追加するスペースがありません.\r\nインベントリを整理して、再試行してください." });
		dict.Add("Do you want to expand your inventory?", new string[]{ "인벤토리 슬롯을 확장할까요?", "インベントリスロットを拡張しますか?" });

		// This key begins with a space, so a lookup without that leading space misses and falls
		// back to the English text.
		dict.Add(" When you long touch the skill\r\nbutton, you can use to skill\r\nautomatically set the On/Off.", new string[]{ "스킬 버튼을 길게 누르면 자동\r\n 사용 On/Off를 설정할 수 있어요.", "スキルボタンを長押しすると、自動\r\n使用On/ Offを設定することができます." });



		dict.Add("You have purchased the {0} jewels.", new string[]{ "보석 {0}개를 구입했습니다.", "宝石{0}個を購入しました." });
		dict.Add("You can purchase the auto\r\nrestart item in the store.", new string[]{ "상점에서 자동 재시작 아이템을\r\n구입할 수 있어요.", "商店で自動再開始アイテムを\r\n購入できます." });

		//Shop
		dict.Add("Auto Restart 2H", new string[]{ "자동 재시작 2시간", "自動再開始 2時間" });
		dict.Add("Auto Restart 6H", new string[]{ "자동 재시작 6시간", "自動再開始 6時間" });
		dict.Add("Auto Restart 12H", new string[]{ "자동 재시작 12시간", "自動再開始 12時間" });
		dict.Add("Auto Restart 20M", new string[]{ "자동 재시작 20분", "自動再開始 20分間" });
		dict.Add("1.17$", new string[]{ "2,000원", "194¥" });
		dict.Add("5.13$", new string[]{ "6,000원", "581¥" });
		dict.Add("10.27$", new string[]{ "12,000원", "1,161¥" });
		dict.Add("Free", new string[]{ "무료", "無料" });
		dict.Add("Applied for 2 hours", new string[]{ "2시간 동안 적용", "2時間の間適用" });
		dict.Add("Applied for 6 hours", new string[]{ "6시간 동안 적용", "6時間の間適用" });
		dict.Add("Applied for 12 hours", new string[]{ "12시간 동안 적용", "12時間の間適用" });
		dict.Add("Applied for 20 mins", new string[]{ "20분 동안 적용(하루에 한 번)", "20分間の間適用(一日一回)" });
		dict.Add("The item purchase was successfully.", new string[]{ "아이템 구입을 완료했습니다.", "アイテムの購入を完了しました." });
		dict.Add("Auto Restart", new string[]{ "자동 재시작", "自動再開始" });
	}

	/// <summary>
	/// Returns the dictionary translation under Korean or Japanese, and the input itself under any
	/// other language, since the English source text doubles as the key. Under Korean or Japanese a
	/// null s makes TryGetValue throw ArgumentNullException.
	/// </summary>
	public static string Text(string s)
	{
		if(DataManager.language == SystemLanguage.Korean || DataManager.language == SystemLanguage.Japanese){
			string[] texts;
			// When the key is absent, TryGetValue leaves texts null, and the next check tests that
			// instead of the returned bool.
			dict.TryGetValue(s, out texts);
			if (texts == null) {
				// A missing key is logged with the "null:" prefix and shown in English rather than
				// failing; this is also what happens for every key when Init has not run yet.
				Debug.Log("null:"+s);
				return s;
			}
			// The index follows the layout Init uses: 0 for Korean and 1 for Japanese.
			if(DataManager.language == SystemLanguage.Korean) return texts[0];
			else if(DataManager.language == SystemLanguage.Japanese) return texts[1];
			else return s;
		} 
		else return s;
	}
	/// <summary>
	/// Overload for messages kept outside dict and chosen by enum; it returns a composite format
	/// string that the caller fills with string.Format. Any enum value without a case returns
	/// string.Empty.
	/// </summary>
	public static string Text(DictStringType st){

		string result = string.Empty;
		switch (st) {
		case DictStringType.PvPInfo:
			if(DataManager.language == SystemLanguage.Korean){
				// Takes four arguments, matching the English line's record (wins, losses), win
				// rate and team power. {3:n0} prints the power as a whole number with group
				// separators, so 12345 becomes "12,345" under an en-US culture.
				result = "전적: {0}승 {1}패    승률: {2}%    팀 전투력: {3:n0}";
			}else if(DataManager.language == SystemLanguage.Japanese){
				result = "戦績: {0}勝  {1}敗\u00A0   勝率：{2}%   チーム戦闘力: {3:n0}";
			}else{
				result = "Record: {0}/{1}    Win Rate: {2}%    Team Power: {3:n0}";
			}

			break;
		case DictStringType.Restart:
			if(DataManager.language == SystemLanguage.Korean){
				result = "{0} 스테이지부터 다시 시작";
			}else if(DataManager.language == SystemLanguage.Japanese){
				result = "{0} ステージから 再開始";
			}else{
				// Formatting this with 5 gives "Start again from the 5th stage"; the Korean and
				// Japanese forms place the bare number before the word for stage.
				result = "Start again from the {0}th stage";
			}
			break;
		case DictStringType.BuyNotEnoughGold:
			if(DataManager.language == SystemLanguage.Korean){
				// {0} is the gold amount the caller inserts; the heart case below follows the same
				// single-argument pattern.
				result = "부족한 {0}골드를 구입할까요?";
			}else if(DataManager.language == SystemLanguage.Japanese){
				result = "足りない{0}ゴールドを買いますか?";
			}else{
				result = "Do you want to buy the {0} gold?";
			}
			break;
		case DictStringType.BuyNotEnoughHeart:
			if(DataManager.language == SystemLanguage.Korean){
				result = "부족한 {0}하트를 구입할까요?";
			}else if(DataManager.language == SystemLanguage.Japanese){
				result = "足りない{0}ハートを買いますか?";
			}else{
				result = "Do you want to buy the {0} heart?";
			}
			break;
		case DictStringType.PvPDelay:
			if(DataManager.language == SystemLanguage.Korean){
				// Korean and Japanese put {0} at the start of the sentence and English puts it at
				// the end, so the one argument fills either position.
				result = "{0} 후에 PvP가 가능합니다.";
			}else if(DataManager.language == SystemLanguage.Japanese){
				result = "{0} 後PvPが可能です.";
			}else{
				result = "You can PvP after {0}.";
			}
			break;


		}
		// Stays empty when st matched no case, and string.Format on an empty format string returns
		// an empty string.
		return result;
	}
}



/// <summary>
/// Plain data holder for one skill's display values: icon name, title, value text and number,
/// cooldown text and a needed amount. sumCoolTime is the only field the class changes itself.
/// </summary>
public class SKillDetailInfo {
	public string icon;
	public string title;
	public string valueText;
	public float value;
	public string coolTime;
	public float sumCoolTime;
	public int needAmount;

	public SKillDetailInfo(){
	}

	/// <summary>
	/// Sets sumCoolTime back to zero and leaves every other field as it was.
	/// </summary>
	public void ResetSkillCooltime ()
	{
		sumCoolTime = 0f;
	}
}
