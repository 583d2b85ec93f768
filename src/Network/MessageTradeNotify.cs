/*
 * Requests trade notifications from the server and keeps the parsed result for the caller. The
 * constructor stores an optional trade id. SendContent builds the URL from the command and appends
 * that id only when it is nonzero. CallbackNetworkContent records the status code, then parses the
 * notifies list through GetTradesData and reads the alive count. IsTradeIcon reads both results,
 * so it is only meaningful after a successful callback.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace Network
{
    public class MessageTradeNotify : Message
    {
        /// <summary>
        /// One entry of the response's notifies array, filled field by field from its dictionary by
        /// JsonHelper.FromJson.
        /// </summary>
        [JsonSerializable]
        public class NotifyData
        {
            public string id;
            public int type;
            public int alive;
            public string from_user_id;
            public string to_user_id;
        }
        public enum TYPE
        {
            NOTIFY_TYPE_REQUEST = 1,
            NOTIFY_TYPE_RESPONSE = 2,
            NOTIFY_TYPE_CANCELED_DEAD = 3,
            NOTIFY_TYPE_COMPLETE = 4,
            NOTIFY_TYPE_BACK_GAME_POINT = 5,
            NOTIFY_TYPE_NOT_BACK_GAME_POINT = 6,
        }

        public StatusCode status_Code { get; private set; }
        public int alive_cnt{get; private set;}
        public int trade_id{get; private set;}
        public NotifyData notifyData{get; private set;}
        public List<NotifyData> NotifyDataList{get; private set;}

        /// <summary>
        /// _trade_id defaults to 0, which SendContent treats as no trade id, so the parameter is
        /// left off the URL.
        /// </summary>
        public MessageTradeNotify(Callback callback, int _trade_id = 0)
            : base(Command.TradeNotify, callback, null)
        {
            trade_id = _trade_id;
        }
        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetUrlWithStandardParam(Command);

            // Zero means none; for example, trade_id 42 adds "&trade_id=42" after the standard
            // parameters.
            if(trade_id != 0){
                url = url + string.Format("&trade_id={0}", trade_id);
            }

            return true;
        }
        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            // Stored before the success check so the caller can read the code even when the
            // request failed.
            status_Code = statusCode;
            if (!success) {
                return false;
            }
            
            List<NotifyData> tradesDataList;
            // A parse failure here returns before anything is assigned, so NotifyDataList and
            // alive_cnt keep their earlier values.
            if(!GetTradesData(data, out tradesDataList)){
                return false;
            }
            NotifyDataList = tradesDataList;

            // NotifyDataList is already replaced at this point, so a failed alive_cnt read leaves
            // the new list in place while the method still reports failure.
            int tmp_alive_cnt;
            if(!Message.GetData(data, KeyParam.alive_cnt, out tmp_alive_cnt)){
                return false;
            }
            alive_cnt = tmp_alive_cnt;

            return true;
        }

        /// <summary>
        /// レスポンスデータ中の［notifies］の内容を各NotifyDataに変換
        /// </summary>
        private static bool GetTradesData(IDictionary data, out List<NotifyData> tradesDataList)
        {
            // Stays null until parsing finishes, so every failure path hands back null.
            tradesDataList = null;
            // In test mode the response is not read and an empty list is returned as a success.
            if (!NetworkTest.IsTest)
            {
                List<object> tradesSource;
                if (!Message.GetData(data, KeyParam.notifies, out tradesSource))
                {
                    return false;
                }
                var trades = new List<NotifyData>();

                // A null notifies value yields an empty list rather than a failure.
                if (tradesSource != null) {
                    foreach (var tradeSource in tradesSource) {
                        // One entry that is not a dictionary, or that FromJson rejects, fails the
                        // whole list, and the entries already parsed are discarded.
                        var tdata = tradeSource as IDictionary;
                        if (tdata == null) {
                            Debug.LogWarning("wrong tradeSource");
                            return false;
                        }
                        NotifyData trade;
                        if (!JsonHelper.FromJson<NotifyData>(tdata, out trade)) {
                            return false;
                        }
                        trades.Add(trade);
                    }
                }
                tradesDataList = trades;
            }
            else
            {
                tradesDataList = new List<NotifyData>();
            }
            return true;
        }

        /// <summary>
        /// True when at least one notification was parsed or alive_cnt is positive. For example, an
        /// empty list with alive_cnt 2 gives true, and a null list with alive_cnt 0 gives false.
        /// </summary>
        public bool IsTradeIcon(){

            if((NotifyDataList != null) && (NotifyDataList.Count > 0)){
                return true;
            }

            if(alive_cnt > 0){
                return true;
            }

            return false;
        }
    }

}

/*****
リクエストパラメータ	Type	    説明
trade_id	        Integer	   交渉ID (0を指定した場合は交渉情報を取得しない)
*****/
