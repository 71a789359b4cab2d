/// <summary>
/// Holds the game's user-facing text as public constants and read-only string lists: service page
/// addresses, unit and currency suffixes, dialog titles and bodies, error messages and tutorial
/// lines, mostly in Traditional Chinese. Nothing here runs logic. Callers read the fields directly
/// and do one of three things: show a string as is, fill its numbered placeholders through
/// composite formatting such as string.Format, or join short fragments with other values. The const
/// fields are copied into whatever code reads them. The ReadOnlyCollection fields are built once
/// when the class initializes and are read by index, so the position of each entry matters.
/// </summary>
public class GlobalString
{
    /// <summary>
    /// Service page addresses kept as const strings. Because const values are copied into the code
    /// that uses them, another assembly sees a changed address only after it is rebuilt.
    /// </summary>
    public const string g_supporturl = "http://www.gamesupport.example/MonsterTakt";
	public const string g_helpurl = "http://www.gamesupport.example/MonsterTakt/QA.aspx";
	public const string g_newsurl = "http://www.gamesupport.example/MonsterTakt/news/noticeapp.aspx";
	public const string g_eventviewurl = "http://www.gamesupport.example/MonsterTakt/campaign/eventview.aspx";
	public const string g_rankingurl = "http://www.gamesupport.example/MonsterTakt/event/ranking/redirect.html";
	public const string g_raidurl = "http://www.gamesupport.example/MonsterTakt/event/ranking/index.asp";
	public const string g_socialNetwork = "Share post";
	public const string g_socialNetworkBody = "Do you want to share?";
	/// <summary>
	/// Single-character unit suffixes for days, hours, minutes and seconds. They hold no
	/// placeholder, so a count is joined in front: 3 + g_hour reads 3時.
	/// </summary>
	public const string g_day = "日";
	public const string g_hour = "時";
	public const string g_minute = "分";
	public const string g_second = "秒";
	/// <summary>
	/// Counter words placed after a quantity. g_itemNum, g_pieceNum and g_frameNum hold the same
	/// character but are separate constants, so editing one leaves the others unchanged.
	/// </summary>
	public const string g_itemNum = "個";
	public const string g_monsterNum = "隻";
	public const string g_pieceNum = "個";
	public const string g_frameNum = "個";
	/// <summary>
	/// Takes two format arguments, the HKD price then the NTD price, split by a newline.
	/// string.Format(g_PriceNum, 8, 30) shows HKD 8 on one line and NTD 30 on the next.
	/// </summary>
	public const string g_PriceNum = "HKD {0}\nNTD {1}";
	public const string g_moneyNum = "金幣";
	/// <summary>
	/// g_pointNum and g_pointNumOther currently hold the same text but are independent constants.
	/// </summary>
	public const string g_pointNum = "點";
	public const string g_pointNumOther = "點";
	public const string g_newLine = "\n";
	/// <summary>
	/// Wraps its single argument in corner brackets, so string.Format(g_braceValue, "X") gives 「X」.
	/// </summary>
	public const string g_braceValue = "「{0}」";
	public const string g_remain = "還有 ";
	/// <summary>
	/// Display names of the paid coin, friend-point and event-point currencies. Many messages below
	/// spell these names out literally instead of using these constants, so renaming a currency
	/// also means editing those strings.
	/// </summary>
	public const string g_chargingItem = "魔獸幣";
	public const string g_freeePoint = "友情點數";
	public const string g_eventPoint = "榮譽積分";
	/// <summary>
	/// Single-word fragments with no placeholder; they only form a sentence when concatenated with
	/// other text.
	/// </summary>
	public const string g_basic1 = "把";
	public const string g_basicBonus1 = "寵物";
	public const string g_basicBonus2 = "所需";
	public const string g_basic2 = "是";
	public const string g_errorData = "含有非法數據。";
	/// <summary>
	/// Strings like this one begin with a bracketed six-digit hex tag that is stored as part of the
	/// text. Code that measures, trims or compares these strings sees the tag as well.
	/// </summary>
	public const string g_notice = "[FF0000]警告";	
	public const string g_confirmRareMonster = "[FFFFFF]含有★3以上的珍貴魔物，\n是否確定？";
	public const string g_confirmFavoriteItem = "[FFFFFF]含有登錄在我的最愛的素材，\n是否確定？";
	public const string g_weakReception = "請在訊號良好的地方重試。";
	public const string g_bannedWord = "[FF0000]含有不能使用的字詞。";	
	/// <summary>
	/// g_whatOK1 puts its argument on the line above the confirm question. g_whatOK2 is the same
	/// tail without a placeholder, for appending to text built elsewhere.
	/// </summary>
	public const string g_whatOK1 = "{0}\n是否確定？";
	public const string g_whatOK2 = "\n是否確定？";
	public const string g_receivePresent = "已成功領取獎勵。";
	public const string g_caution = "※注意";
	public const string g_whatDelete = "要刪除嗎？";
	public const string g_successDelete = "已成功刪除。";
	/// <summary>
	/// Relative-time labels: string.Format(g_valueHour, 5) gives 5時前. g_zeroMinute is the fixed
	/// zero-minute form and needs no formatting.
	/// </summary>
	public const string g_valueDay = "{0}日前";
	public const string g_valueHour = "{0}時前";
	public const string g_valueMinute = "{0}分前";
	public const string g_zeroMinute = "0分前";
	public const string g_addAP = "擴充行動力上限";
	public const string g_addFriendFrame = "擴充好友上限";
	public const string g_emptyInput = "未輸入";
	public const string g_notPresent = "現在沒有能領取的物品。";
	/// <summary>
	/// The cap of 20 is literal text, not a placeholder, so it only changes by editing this string.
	/// </summary>
	public const string g_sendMax = "※一次最多可領取20個。";	
	public const string g_statusOfAchievement = "完成情況：";
	public const string g_achievementRecieved = "己領取";	
	public const string g_reward = "獎勵：";
	public const string g_regulations = "顯示商務條例";
	public const string g_viewSettlement = "顯示電子交易條例";
	public const string g_confirmCoin = "查看魔獸幣";
	/// <summary>
	/// Same suffixes as g_valueDay, g_valueHour and g_valueMinute but without a placeholder, so the
	/// number is concatenated in front instead of formatted in.
	/// </summary>
	public const string g_friendLoginDay = "日前";
	public const string g_friendLoginHour = "時前";
	public const string g_friendLoginMinute = "分前";
	public const string g_boxTypeMonster = "魔物";
	public const string g_boxTypeItem = "素材";
	/// <summary>
	/// Each takes a count as {0} and surrounds it with hex tags. string.Format(g_boxTypeItemUnit,
	/// 7) puts 7 between the tags, followed by 個.
	/// </summary>
	public const string g_boxTypeMonsterUnit = "[ff0000] {0} [ffffff]匹";
	public const string g_boxTypeItemUnit = "[ff0000] {0} [ffffff]個";
	/// <summary>
	/// {0} reads naturally with g_boxTypeMonster or g_boxTypeItem: with 素材 the message begins
	/// 素材欄位已到達上限.
	/// </summary>
	public const string g_maxBoxNotPlayGacha = "{0}欄位已到達上限，\n無法進行轉蛋。";
	public const string g_maxBoxNotPlayQuest = "{0}欄位已到達上限，\n無法開啟關卡。";
	/// <summary>
	/// The Over variants take two arguments printed back to back with no separator, so any spacing
	/// has to come from the arguments themselves.
	/// </summary>
	public const string g_maxBoxNotPlayGachaOver = "{0}{1}超出欄位上限，\n無法進行轉蛋。";
	public const string g_maxBoxNotPlayQuestOver = "{0}{1}超出欄位上限，\n無法開啟關卡。";
	/// <summary>
	/// Begins with a newline and has its placeholder mid-sentence, so it reads as a continuation
	/// under another message.
	/// </summary>
	public const string g_pleaseExOrSell = "\n請擴充欄位，{0}或出售物品騰出空位。";
	public const string g_composit = "合成\uEEBD";
	public const string g_gachaText1 = "每次消耗";
	public const string g_gachaText2 = "\n持有";
	/// <summary>
	/// Ends with a tab character after the exclamation mark, which stays part of the text when it
	/// is concatenated.
	/// </summary>
	public const string g_gachaText3 = "次轉蛋機會！\t";
	public const string g_gachaText4 = "不足";
	public const string g_tutorialGachaText1 = "完成了新手教學，\n特別贈送一次稀有轉蛋的機會！";	
	public const string g_tutorialGachaText2 = "獲得更強的魔物！";
	public const string g_playRareGacha = "稀有轉蛋！";
	public const string g_friendIDSearch = "輸入好友的ID，申請成為好友！";
	public const string g_friendNoFriend = "暫未有好友。";
	public const string g_friendNoApproval = "暫未有等候同意的申請。";
	public const string g_friendDelete = "是否確定刪除這位好友？";
	public const string g_friendPermit = "是否接受這位玩家的好友申請？";
	public const string g_friendRequest = "是否確定向這位玩家發出好友申請？";
	public const string g_friendRefuse = "是否確定拒絕這位玩家的好友申請？";
	/// <summary>
	/// {0} is the gold amount; the crystal and chest messages below carry no placeholder.
	/// </summary>
	public const string g_battleGetRupy = "獲得{0}金幣!";
	public const string g_battleGetGoldStone = "獲得金封印水晶!";
	public const string g_battleGetSilverStone = "獲得銀封印水晶!";
	public const string g_battleGetBronzeStone = "獲得銅封印水晶!";
	public const string g_battleGetStone = "獲得封印水晶!";
	public const string g_battleGetGoldBox = "獲得金寶箱!";
	public const string g_battleGetSilverBox = "獲得銀寶箱!";
	public const string g_battleGetBronzeBox = "獲得銅寶箱!";
	public const string g_raidReamingTime = "超時";
	public const string g_raidBossBreak = "已討伐";
	/// <summary>
	/// g_raidRankingNum0 and g_raidRankingNum bracket a rank number: g_raidRankingNum0 + 12 +
	/// g_raidRankingNum reads 第12名.
	/// </summary>
	public const string g_raidRankingNum0 = "第";
	public const string g_raidRankingNum = "名";
	public const string g_raidRankingOutRange = "排名以外";
	public const string g_raidNoRaidBoss = "沒有可挑戰的活動。";
	public const string g_raidHelperTitle = "要向以下好友發出救援邀請嗎？";
	public const string g_rewardLimit = "領取期限：";	
	public const string g_defaultComment = "請多多指教!";
	public const string g_profileCostume = "服裝";
	public const string g_mailFromAdmin = "官方公告";
	public const string g_shortRange = "近距離";
	public const string g_middleRange = "中距離";
	public const string g_longRange = "遠距離";
	public const string g_boxNoEmpty = "欄位已到達上限";
	public const string g_loginBonus = "蓋齊所有印章，能得到\n1張轉蛋券喔！";	
	/// <summary>
	/// The names are in reverse order of use: g_loginDay1 (第) goes before the number and
	/// g_loginDay2 after it, so 第 + 3 + 天登入 reads 第3天登入.
	/// </summary>
	public const string g_loginDay2 = "天登入";
	public const string g_loginDay1 = "第";
	public const string g_areaClearMessage = "恭喜你完成關卡！\n這是送給你的獎勵！";
	public const string g_titlePass1 = "請輸入已經完成用戶註冊的電郵地址。";
	public const string g_titlePass2 = "魔獸幣是無法透過跨平台移轉， \n(即:Android→iOS或iOS→Android)移轉，\n建議先使用剩餘的魔獸幣後再進行移轉。";
	public const string g_titleMigration = "輸入電郵地址和密碼，\n能移轉資料至其他流動裝置\n繼續進行遊戲。";
	/// <summary>
	/// {0} is the number of turns left before the skill fires.
	/// </summary>
	public const string g_raidBossAbilityTurn = "離發動技能尚餘{0}回合";
	/// <summary>
	/// {0} is the coin cost and {1} the coins remaining.
	/// </summary>
	public const string g_continue = "要使用{0}個魔獸幣繼續挑戰嗎？\n剩餘魔獸幣 : {1}個";
	/// <summary>
	/// Four arguments in order: coin cost, coins remaining, first-defeat bonus, damage multiplier.
	/// g_raidContinue2 drops the bonus, so its multiplier moves to {2}, and a caller switching
	/// between the two must change its argument list to match.
	/// </summary>
	public const string g_raidContinue1 = "要使用{0}個魔獸幣繼續挑戰嗎？\n剩餘魔獸幣 : {1}個\n\n首次擊倒巨大BOSS，\n能得到初次擊破加乘！\n初次擊破加乘 : {2}\n\n繼續挑戰後能給予敵人的傷害是\n平時的[FF0000]{3}倍[FFFFFF]！";
	public const string g_raidContinue2 = "要使用{0}個魔獸幣續關嗎？\n剩餘魔獸幣 : {1}個\n\n繼續挑戰後給予敵人的傷害是\n平時的[FF0000]{2}倍[FFFFFF]！";
	public const string g_helperInfo1 = "與好友協力闖關！獲贈";
	public const string g_helperInfo2 = "點友情點數。";
	public const string g_helperInfo3 = "要向協助戰鬥的玩家\n發出好友申請嗎？";
	/// <summary>
	/// Labels for the development and final-test environments.
	/// </summary>
	public const string g_platformDebug = "開發環境";
	public const string g_platformStaging = "最終測試";
	public const string g_failedConnect = "連線失敗";
	public const string g_failedStaminaRepossession = "無法取得數據。";
	public const string g_coinRestore = "復原魔獸幣";
	public const string g_coinRestoreText = "復原未領取的魔獸幣。";
	public const string g_staminaRecover = "回復了突擊點數";
	public const string g_alreadyStamina = "突擊點數已經回復。";
	public const string g_apRecover = "回復了行動力";
	public const string g_alreadyAp = "行動力已經回復。";
	public const string g_noCoin = "魔獸幣不足";
	public const string g_addFriendBoxTitle = "擴充好友名額";
	public const string g_addMonsterBoxTitle = "擴充魔物欄";
	public const string g_addItemBoxTitle = "擴充素材箱";
	public const string g_zeroCoin = "沒有足夠的魔獸幣";
	public const string g_apRecoverTitle = "回復行動力";
	public const string g_staminaRecoverTitle = "回復突擊點數";
	public const string g_addMax = "已進行擴充。";
	/// <summary>
	/// The placeholders appear out of order: {1} is the coin cost and {0} the current slot count.
	/// string.Format(g_buyMonsterBox, 40, 10) asks for 10 coins and reports 40 slots. The expansion
	/// size of 5 is literal text, as it is in the two lines below.
	/// </summary>
	public const string g_buyMonsterBox = "可使用{1}個魔獸幣，\n擴充5格魔物欄。\n\n 現為{0}格。";
	public const string g_buyItemBox = "可使用{1}個魔獸幣，\n擴充5格素材箱。\n\n 現為{0}格。";
	public const string g_buyFriendBox = "可使用{1}個魔獸幣，\n擴充5個好友欄位。\n\n 現為{0}個。";
	/// <summary>
	/// Single argument, the coin cost. g_buyStamina has the same text as g_useCoin further down,
	/// but the two are separate constants.
	/// </summary>
	public const string g_buyAP = "可使用{0}個魔獸幣，\n回復行動力。";
	public const string g_buyStamina = "可使用{0}個魔獸幣，\n回復突擊點數。";
	public const string g_cacheClear = "已清除cache file 。";
	public const string g_finishMigration = "已成功移轉資料。";
	public const string g_sendMailToPass = "已發出郵件。\n請確認並輸入移轉密碼。";
	public const string g_noUsingTerminal = "不支援這一款型號的流動裝置。";
	public const string g_strongSelectOver = "超過選擇上限。";
	public const string g_strongConfirm = "[FFFFFF]含有登錄在我的最愛的魔物，\n是否確定？";	
	public const string g_emptySerial = "請輸入序號。";
	public const string g_unfairnessFriendID = "好友ID不正確。";	
	public const string g_emptyFriendID = "請輸入好友的ID。";
	public const string g_notUserID = "找不到該用戶。";
	public const string g_deleteFriend = "已刪除好友。";
	public const string g_approvalFriend = "已同意好友申請。";
	public const string g_refusalFriend = "已拒絕好友申請。";
	public const string g_requestFriend = "已發出好友申請。";
	public const string g_errorTitle = "無法連線";
	public const string g_failedBuyCoin = "未能成功購買魔獸幣。\n\n請在商城頁面下方\n進行確認。";
	public const string g_noUnclaimedCoin = "沒有未領取的魔獸幣。";
	/// <summary>
	/// g_coinRepossession1 ends in a newline and g_coinRepossession2 starts with the unit, so the
	/// count goes between them. Joined around 3, they give 成功得到, a line break, then 3個未領取的魔獸幣。
	/// </summary>
	public const string g_coinRepossession1 = "成功得到\n";
	public const string g_coinRepossession2 = "個未領取的魔獸幣。";
	public const string g_failedRestore = "復原失敗";
	public const string g_apRepossession = "重新讀取行動力。";
	public const string g_inviteFriend = "成功招待好友。";
	public const string g_getPresent = "有新獎勵。";
	public const string g_staminaRepossession = "重新讀取突擊點數。";
	public const string g_rescue = "發出了救援請求。";
	public const string g_error = "錯誤";
	/// <summary>
	/// Error texts are told apart by the number in each field name. The order of the declarations
	/// has no effect, since each is read by its name.
	/// </summary>
	public const string g_error0 = "出現未知錯誤";
	public const string g_error98 = "連接伺服器失敗，\n※請在訊號良好的地方再試。";	
	public const string g_error99 = "連接超時";
	public const string g_error100 = "維護中\n（登入伺服器）";
	public const string g_error101 = "登入伺服器繁忙。";	
	public const string g_error404 = "出現錯誤";
	public const string g_error49003 = "維護中\n（遊戲伺服器）";
	public const string g_error49009 = "請更新至最新版本。";
	public const string g_error49010 = "有關被刪除或封鎖之非法帳號。\n\n由於在進行遊戲期間，作出不當行為\n違反了《我的魔物兵團使用者條款》，\n若有任何問題，請來信至客服查詢 網址: http://www.gamesupport.example/cs 。";
	public const string g_error49011 = "更新了遊戲數據。\n將返回啟動頁面。";
	public const string g_error49012 = "由於該流動裝置的資料已經移轉，\n不能繼續啟動遊戲。\n如對以上有任何疑問，請向客服查詢。";
	/// <summary>
	/// Prefix ending in a space, for concatenating a numeric code after it.
	/// </summary>
	public const string g_errorDefault = "錯誤代碼: ";
	/// <summary>
	/// Declared out of numeric order, which does not matter because each constant is read by its
	/// name.
	/// </summary>
	public const string g_gcError19 = "指定的電郵地址已被註冊。";
	public const string g_gcError15 = "序號已過期。";
	public const string g_gcError16 = "指定的電郵地址並未註冊。";
	public const string g_gcError17 = "序號錯誤。";
	public const string g_gcErrorDefault = "出現錯誤";
	public const string g_iOSPurchaseFailed = "未能成功購買魔獸幣。\n請按下「Home鍵」，\n關閉iPhone電源並重新啟動。\n[FF0000]※重新啟動以前，\n請不要再次購買。[FF0000]";
	public const string g_cancelPurchase = "已取消購買";
	public const string g_failedPurchase = "未能成功購買魔獸幣。\n\n請在商城頁面下方\n進行確認。";
	/// <summary>
	/// {0} is the number of coins bought.
	/// </summary>
	public const string g_successPurchase = "購買了{0}個魔獸幣。";
	public const string g_overSupporterTitle = "戰友超出上限";
	public const string g_overSupporter = "超過可選戰友的數量。";
	public const string g_shortageStamina = "突擊點數不足";
	/// <summary>
	/// Same text as g_buyStamina; {0} is the coin cost.
	/// </summary>
	public const string g_useCoin = "可使用{0}個魔獸幣，\n回復突擊點數。";
	public const string g_noSupporterTitle = "未選擇戰友";
	public const string g_noSupporter = "至少需要一位戰友。";
	public const string g_shortageCoins = "魔獸幣不足";
	public const string g_goToShop = "可在商城頁面購買。\n要移去商城頁面嗎？";
	public const string g_todayBecomesTomorrow = "已變更日期";
	public const string g_deckCostOver = "使用的隊伍超出COST的上限。";	
	public const string g_rankUpBonusSubj = "■升級獎勵■";
	public const string g_libraryBonusSubj = "■圖鑑獎勵■";
	/// <summary>
	/// {0} is the level and {1} the formation name. The string ends with a newline so g_getBonus,
	/// which starts with its own newline, can follow it: string.Format(g_rankUpBonus, 10, "X") +
	/// g_getBonus.
	/// </summary>
	public const string g_rankUpBonus = "到達等級：{0} ，\n\n陣型「{1}」 \n";
	/// <summary>
	/// Three arguments: the collection target {0}, the count {1} and the formation name {2}.
	/// </summary>
	public const string g_libraryBonus = "搜集數量達到{0}：{1} 個，\n\n陣型「{2}」 \n";
	public const string g_getBonus = "\n已開放。";
	public const string g_cantGetFriend = "無法讀取戰友列表。\n請重新啟動程式。";
	public const string g_shortageAP = "行動力不足";
	public const string g_useCoinAP = "要使用魔獸幣回復行動力嗎？";
	public const string g_emptyMail = "請輸入內容。";
	public const string g_mailRangeOverTitle = "文字數目超出上限";
	public const string g_mailRangeOver = "超過了可發送文字的數目限制。";
	public const string g_sendMail = "要發出郵件嗎？";
	public const string g_successSendMail = "已發送。";
	public const string g_deleteMailTitle = "刪除郵件";
	public const string g_deleteMail = "是否確定刪除此郵件嗎？";
	public const string g_succeccDeleteMail = "已成功刪除郵件。";
	public const string g_getAchieve = "達成了成就";
	public const string g_getAchieveBonus = "已領取成就獎勵。";
	public const string g_goToAchieve = ";\n要移去領取成就獎勵的\n頁面嗎？";
	public const string g_errorAchieve = "含有未完成的成就。";
	public const string g_supportHistory = "戰友履歷";
	/// <summary>
	/// Starts with a newline so it can be appended; {0} is the number of friend draws left.
	/// </summary>
	public const string g_playFreeGacha = "\n還能進行{0}次友情轉蛋。";
	/// <summary>
	/// {0} is the number of players helped and {1} the friend points granted.
	/// </summary>
	public const string g_getFriendPoint = "協助了{0}名玩家戰鬥！\n獲贈「{1}」友情點數！";
	public const string g_deleteLibrary = "會失去部分圖鑑資料：\n\uEEBD未獲得的魔物情報、\n\uEEBD魔物已讀情報。\n\n是否確定？";
	public const string g_restoreData = "恢原完成。";
	public const string g_sellMonster = "出售魔物";
	public const string g_overSellMonster = "超過選擇\n上限。";
	public const string g_emptySellMonster = "請選擇要出售的魔物。";
	/// <summary>
	/// {0} is the sale price in gold, as it is in g_sellItem.
	/// </summary>
	public const string g_whatSellMonster = "出售已選魔物。\n售價為金幣{0}。\uEEBA\n\n確定要出售嗎？";
	public const string g_overSellItem = "超過選擇\n上限。";
	public const string g_emptySellItem = "請選擇要出售的素材。";
	public const string g_sellItemTitle = "出售素材";
	public const string g_sellItem = "出售已選素材。\n售價為金幣{0}。\n\n確定要出售嗎？";
	public const string g_confirmRareItem = "[FFFFFF]含有★3以上的珍貴素材。\n是否確定？";
	public const string g_sendMailPass = "已發出郵件。\n請確認郵件內容，輸入註冊密碼。";
	public const string g_confirmSend = "確認郵件內容";
	public const string g_successRegistry = "用戶註冊完成";
	public const string g_registry = "用戶註冊";
	public const string g_emptyMailAddress = "請輸入電郵地址。";
	/// <summary>
	/// {0} is the user ID and {1} the email address, each on its own line under its label.
	/// </summary>
	public const string g_confirmMailAddress = "■ID\n{0}\n■電郵地址\n{1}\n要傳送以上內容嗎？";	
	public const string g_shutDownTitle = "[ffffff]結束遊戲";
	public const string g_shutDown = "是否確定要結束遊戲？";
	public const string g_shortageMonsterBox = "魔物欄到達上限";
	public const string g_shortageItemBox = "物品欄到達上限";
	public const string g_overReceiveMoney = "領取後金幣到達上限。";
	public const string g_overReceiveFreePoint = "領取後友情點數到達上限。";
	/// <summary>
	/// These start with a newline and read as a sentence when followed by g_maxUpText, as in
	/// g_maxAP + g_maxUpText.
	/// </summary>
	public const string g_maxAP = "\n行動力上限";
	public const string g_maxFriend = "\n好友上限";
	public const string g_maxUpText = "增加了。";
	public const string g_getEventReward = "活動獎勵已送至\n禮物欄。";
	public const string g_failedEventReward = "領取活動獎勵\n失敗。";
	public const string g_overCostNotUse = "超出隊伍COST的上限。";
	public const string g_formationChangeTitle = "變更陣型";
	public const string g_formationChange = "清空隊伍";
	public const string g_LoginBonusTitle = "登入獎勵";
	public const string g_alreadyLoginBonus = "已領取今天的登入獎勵。";
	/// <summary>
	/// {0} is the reward name. The string ends with two newlines so further lines can follow, as
	/// g_completeLoginBonus also does.
	/// </summary>
	public const string g_normalLoginBonus = "■獲得\n「{0}」普通獎勵！\n\n";
	public const string g_completeLoginBonus = "■獲得全勤獎勵\n「轉蛋券」。\n\n";
	public const string g_morningAssembly = "今天也加油！";
	public const string g_userInfoRankLabel = "Level.";
	public const string g_userInfoAPLabel = "行動力";
	public const string g_userInfoStaminaLabel = "突擊點數";
	public const string g_userInfoFreePointLabel = "友情點數";
	public const string g_noMail = "現在沒有郵件。";
	/// <summary>
	/// The 250-character limit here, and the 30 and 8 in g_commentChange and g_nameChange, are
	/// literal text and change only by editing these strings.
	/// </summary>
	public const string g_sendcaution1 = "※內容限於250字以內。";
	public const string g_sendcaution2 = "※不能使用表情符號。";
	public const string g_totalPurchase = "魔獸幣總和";
	public const string g_boughtPurchase = "魔獸幣（購入）";
	public const string g_otherPurchase = "魔獸幣（其他）";
	public const string g_reparePurchase = "恢復魔獸幣";
	public const string g_PurchaseText = "可查看現在持有的魔獸幣詳情。";
	public const string g_gachaNewsGet = "GET！";
	public const string g_commentChange = "更改狀態\n請輸入新的狀態。\n[FF0000]※30字以內。";
	public const string g_nameChange = "※8字以內。";
	public const string g_userID = "用戶ID   ：";
	public const string g_certificationCode = "認證密碼：";
	public const string g_registExplanation = "請輸入你的電郵地址，\n並根據郵件內指示，\n輸入註冊密碼進行用戶註冊。";
	public const string g_privacyPolicy = "個人資料（私隱）條例";
	public const string g_agreement = "移轉教學";
	public const string g_itemPossession = "持有數";
	public const string g_battleRetire1 = "離開這個關卡。";
	public const string g_battleRetire2 = "[FF0000]將無法取得在任務過程中所獲得的經驗值、金幣及封印水晶。";
	public const string g_battleRetire3 = "真的要離開嗎？";
	public const string g_battleBuyCoin = "請選擇要購買的魔獸幣。";
	/// <summary>
	/// g_eventBonus1 takes four arguments and g_eventBonus2 takes three; in both, {0} is the number
	/// of defeats still needed.
	/// </summary>
	public const string g_eventBonus1 = "再擊倒{0}隻就能得到「{1} {2}{3}」！";
	public const string g_eventBonus2 = "再擊倒{0}隻就能得到「{1}{2}」！";
	public const string g_tutorialMonsterRed = "赤焰龍";
	public const string g_tutorialMonsterBlue = "碧海龍";
	public const string g_tutorialMonsterGreen = "蒼翼龍";
	/// <summary>
	/// Both carry the point amount, 5 or 0, as literal text rather than as a placeholder.
	/// </summary>
	public const string g_tutorialGetFriendPoint1 = "與好友協力闖關！\n獲贈「5」友情點數！。";
	public const string g_tutorialGetFriendPoint2 = "與好友協力闖關！\n獲贈「0」友情點數！。";	
	
	
	/// <summary>
	/// Built by wrapping an array created inline with Array.AsReadOnly. No other reference to the
	/// array exists, so its three entries cannot change: index 0 is the island name, 1 the story
	/// text and 2 a character name.
	/// </summary>
	public static readonly System.Collections.ObjectModel.ReadOnlyCollection<string> g_tutorialQuestBasic = System.Array.AsReadOnly<string>(new string[] {"初始之島", "這是一個四面環海的美麗小島，\n幸好沒怎麼受到魔王的影響。\n傳說中魔物兵團的團長從神奇\n夢境中得到魔法指揮棒，\n亦就此告別了這故鄉，踏上冒險之旅。\n沒錯，那個團長就是你！ ", "天使‧安傑爾"
		});	
	/// <summary>
	/// The three names hold identical text but are independent constants.
	/// </summary>
	public const string g_tutorialQuestName1 = "~初始之島~";
	public const string g_tutorialQuestName2 = "~初始之島~";
	public const string g_tutorialQuestName3 = "~初始之島~";	
	/// <summary>
	/// Three area labels at indexes 0 to 2, the last being the boss area.
	/// </summary>
	public static readonly System.Collections.ObjectModel.ReadOnlyCollection<string> g_tutorialAreaBasic = System.Array.AsReadOnly<string>(new string[] {"區域1","區域2","BOSS出現"});
	/// <summary>
	/// Eight entries, indexes 0 to 7. Index 2 matches the text of g_bannedWord but with ※ in place
	/// of the leading hex tag.
	/// </summary>
	public static readonly System.Collections.ObjectModel.ReadOnlyCollection<string> g_tutorial1 = System.Array.AsReadOnly<string>(new string[] {"設定後可再變更你的暱稱喔。","角色性別一經設定後便不能修改，請慎重選擇。","※含有不能使用的字詞。","請選擇你的首位夥伴。","是否確定你所選擇的夥伴？","為了讓你的冒險更順利，再為你介紹兩隻魔物！","妖精","大嘴鳥"});
	/// <summary>
	/// Seven battle-tutorial lines. The comma after the last entry adds no element, so valid
	/// indexes are 0 to 6.
	/// </summary>
	public static readonly System.Collections.ObjectModel.ReadOnlyCollection<string> g_tutorialBattle1 = System.Array.AsReadOnly<string>(new string[] {
		"可通過畫面左上方的圖標，確認關卡內所取得的物品。",
		"下方的畫面能夠查看你的隊伍資料。快看一下！",
		"好，那按下「GO」前進囉！",
		"敵人出現了！\n試試按「BATTLE」向他們進行攻擊！",
		"任務途中，可撿到各式各樣的物品。",
		"你得到了金幣！\n我們繼續前進\uEF4A",
		"…這就是這個關卡的BOSS！\n雖然他兇殘無比..但我相信你能擊敗他！！",
			
		});
	/// <summary>
	/// Eleven entries, indexes 0 to 10. Inserting or removing one shifts every later index.
	/// </summary>
	public static readonly System.Collections.ObjectModel.ReadOnlyCollection<string> g_tutorialBattle2 = System.Array.AsReadOnly<string>(new string[] {
		"接下來要介紹技能囉。",
		"使用技能要消耗技能點數，要注意喔",
		"按下「BATTLE」按鈕以後，會累積技能點數。",
		"消耗技能點數能發動技能！",
		"這次我特別為你準備了技能點數，現在直接使用技能！",
		"那麼選擇要發動技能的魔物！",
		"選擇攻擊目標！",
		"了不起的威力！這壓倒性的力量…嗯…請根據實際情況多多使用！",
		"危險！前排的魔物受到攻擊了！快變更陣型，將牠們移到安全的位置！",
		"轉換陣型了！\n根據戰局狀況轉換陣型，\n會對我們更有利喔！",
		"雖然移動到後方不會受到普通攻擊，但依然有機會被敵人的技能擊中，千萬不可鬆懈喔！"			
	});
	/// <summary>
	/// Five entries, indexes 0 to 4. As in g_tutorialBattle1, the trailing comma adds no element.
	/// </summary>
	public static readonly System.Collections.ObjectModel.ReadOnlyCollection<string> g_tutorialBattle3 = System.Array.AsReadOnly<string>(new string[] {
		"最後說明一下【士氣】和【覺醒】。",
		"戰鬥過程中注意保護同伴，\n提升全隊士氣。",
		"當士氣達到最大值時，隊長魔物會暫時覺醒，而且能力會大增喔！",
		"今次我特別地替你升滿了士氣。",
		"看！隊長魔物覺醒了！\n加油打倒BOSS！！",
	});
	
	/// <summary>
	/// Default nickname text, shown until the player enters a name.
	/// </summary>
	public const string g_tutorialdefaultUserName = "之後輸入";
	/// <summary>
	/// Same text as g_tutorial3String1 and g_tutorial4String1, kept as three separate constants.
	/// </summary>
	public const string g_tutorialUserInfo1 = "這是有關魔物的選單。";
	
	
	/// <summary>
	/// Single tutorial messages. The digits in the names group them by tutorial part, and each
	/// constant is read by its name.
	/// </summary>
	public const string g_tutorialLabelAdd1 = "加入了新伙伴！稀有轉蛋可轉出強大的魔物喔。";
	public const string g_tutorialLabelAdd2 = "我只能陪你到這裡囉！\n今後的冒險可能十分艱辛，\n但你要加油喔！";
	public const string g_tutorial2String1 = "請選擇要進行的區域。";	
	public const string g_tutorial2String2 = "選擇要冒險的關卡！";
	public const string g_tutorial2String3 = "我的朋友說他願意幫忙喔。\n帶他一起去戰鬥吧！";
	public const string g_tutorial2String4 = "出發前往關卡。";
	public const string g_tutorial2String5 = "請選擇戰友。";	
	public const string g_tutorial3String1 = "這是有關魔物的選單。";
	public const string g_tutorial3String2 = "將魔物升級至MAX，並集齊所需進化素材才能夠進化，一定要細心培養才能讓他們進化喔！";
	public const string g_tutorial3String3 = "剛剛的關卡有新同伴加入了，把他編入隊伍。";
	public const string g_tutorial3String4 = "強化魔物可以讓冒險變得更輕鬆！馬上試試！";
	public const string g_tutorial3String5 = "請選擇要強化的魔物。如果選擇同樣的魔物做素材，技能有機會升級喔。";
	/// <summary>
	/// Ends with a trailing space, which stays part of the displayed text.
	/// </summary>
	public const string g_tutorial3String6 = "請注意強化素材在魔物合成後會消失，失誤按錯是無法挽回的喔！ ";
	public const string g_tutorial3String7 = "先選擇要強化的魔物。";
	public const string g_tutorial3String8 = "然後選擇作為素材的魔物。";
	public const string g_tutorial3String9 = "請選擇素材魔物。";
	public const string g_tutorial3String10 = "基礎魔物得到強化，素材魔物則會消失。";
	public const string g_tutorial3String11 = "那麼強化看看！素材魔物會消失，一定要注意喔！";
	public const string g_tutorial3String12 = "通過強化，讓魔物變得愈來愈強！當等級升至MAX時便能使魔物進化囉！";
	public const string g_tutorial3String13 = "請選擇要強化的魔物。";
	/// <summary>
	/// The newline splits the sentence over two lines.
	/// </summary>
	public const string g_tutorial3String14 = "這個魔物\n會像這樣子進化喔。";
	
	public const string g_tutorial4String1 = "這是有關魔物的選單。";
	public const string g_tutorial4String2 = "陣型的效果各有不同，多多嘗試！";
	public const string g_tutorial4String3 = "這樣就準備就緒了！\n那麼，出發前往新關卡！";
	public const string g_tutorial4String4 = "可以編排隊伍以及變更陣型。";
	public const string g_tutorial4String5 = "請將魔物放到隊伍的空位上。";
	public const string g_tutorial4String6 = "請選擇要編入隊伍的魔物。";
	public const string g_tutorial4String7 = "編入了新魔物，快試試剛才在戰鬥中所學會的新陣型。";
	public const string g_tutorial4String8 = "請選擇要轉換的陣型。";
	/// <summary>
	/// Message for the final area of the tutorial island, broken into three lines.
	/// </summary>
	public const string g_tutorial6String1 = "終於到達最後一個區域副本了!\n這裡有著強大的BOSS守候著，\n不過我相信你一定會取勝的！";
	
	/// <summary>
	/// Closing tutorial message. g_tutorial7String2 is a separate one-line note about the same
	/// draw.
	/// </summary>
	public const string g_tutorial7String1 = "我的解說就結束囉！\n最後送你一次限定的\n稀有轉蛋，是否能復甦大地就靠你了…請加油！";
	public const string g_tutorial7String2 = "轉蛋可以得到新魔物。";

}
