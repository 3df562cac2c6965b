/*
 * Turns a URI string into a navigation action once, in the constructor. The host picks the target
 * and the non-empty path segments are its arguments, exposed afterwards through read-only
 * properties. Null or empty input, unknown hosts and a wrong segment count leave ActionType.None.
 */
namespace Obtero.Common {
    using System;
    using System.Collections.Generic;
    using Obtero.Models.Data;

    public class UriRouter {
        public enum ActionType {
            None,
            ChangeScene,
        }

        private static readonly char[] _pathSeparator = new[] { '/' };

        public string uriString { get; private set; }
        public ActionType actionType { get; private set; }
        public Type sceneType { get; private set; }
        public object sceneParam { get; private set; }

        public UriRouter(string uriString) {
            this.uriString = uriString;

            actionType = ActionType.None;

            if (!string.IsNullOrEmpty(uriString)) {
                // URL でスキーマとホストとパスに分解
                var uri = new Uri(uriString);
                var pathParams = new List<string>();
                if (!string.IsNullOrEmpty(uri.AbsolutePath)) {
                	// Empty pieces from leading, trailing or doubled slashes are dropped, so
                	// "/a//b/" yields a and b.
                	foreach (var s in uri.AbsolutePath.Split(_pathSeparator)) {
                    	if (!string.IsNullOrEmpty(s)) {
                              pathParams.Add(s);
                          }
                    }
                }

                switch(uri.Host) {
                    //指定されたプロフィールを見にいく {{{
                    case "profile": {
                        // With host profile and path /AB12, AB12 becomes the user code passed to
                        // the scene.
                        if (pathParams.Count == 1) {
                            actionType = ActionType.ChangeScene;
                            sceneType = typeof(ProfileScene);
                            string userCode = pathParams[0];
                            sceneParam = new ProfileScene.Param(0L, userCode, null, true);
                        }
                        break;
                    }//}}}

                    //紹介報酬画面に飛ぶ {{{
                    case "collaboration": {
                        if (pathParams.Count == 1) {
                            // Stores the code on the user data singleton during construction,
                            // before any scene change.
                            MyUserData.Instance.collaborationCode = pathParams[0];
                            actionType = ActionType.ChangeScene;
                            sceneType = typeof(ExtraIncentiveScene);
                            sceneParam = null;
                        }
                        break;
                    }//}}}

                    default: {
                        break;
                    }
                }
            }
        }
    }
}
