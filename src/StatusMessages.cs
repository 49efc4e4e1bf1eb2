/*
 * Returns a status, warning or confirmation text in one of ten languages, picked by the integer
 * stored under the PlayerPrefs key "English". Every method follows the same pattern: start from an
 * empty string, compare the stored integer with 0 through 9 in turn, take the matching literal and
 * return it. The class keeps no state of its own, and the only shared state is that PlayerPrefs
 * value. It is read fresh on every call, so a change to it shows up on the very next call with no
 * reset or call order needed. A stored value outside 0 to 9 gives an empty string from every
 * method.
 */
using UnityEngine;

/// <summary>
/// Holds only static methods and has no fields, so nothing needs to be constructed or initialised
/// before calling them. The index order is the same in every method: 0 English, 1 Spanish, 2
/// French, 3 Italian, 4 Portuguese, 5 Albanian, 6 Spanish, 7 Russian, 8 Korean and 9 Chinese.
/// Adding a language therefore means adding a branch with the same new index to every method here.
/// </summary>
public class StatusMessages {

	/// <summary>
	/// Text for closing while music lines are unsaved, phrased as a question. The language key is
	/// read once per comparison. A stored 9 costs ten PlayerPrefs.GetInt calls before the Chinese
	/// text is chosen, while a stored 0 costs one.
	/// </summary>
	public static string UnsavedLinesFunc ()
	{
		// This is the fallback result. It stays empty when no branch matches, for example when the
		// key holds -1 or 10, so the caller gets "" rather than null or an English default.
		string message = string.Empty;
		// PlayerPrefs.GetInt returns 0 for a key that was never set, so a fresh install with no
		// stored language lands on this branch and gets the English text.
		if (PlayerPrefs.GetInt ("English") == 0) {
			message = "Warning! Lines weren't saved! Close?";
		} else if (PlayerPrefs.GetInt ("English") == 1) {
			message = "Atención: ¡Las líneas no se han guardado! ¿Cerrar de todas formas?";
		} else if (PlayerPrefs.GetInt ("English") == 2) {
			message = "Attention! Les lignes n'ont pas été sauvées! Fermer l'écran?";
		} else if (PlayerPrefs.GetInt ("English") == 3) {
			message = "Attenzione: Linee non salvate! Chiudere comunque?";
		} else if (PlayerPrefs.GetInt ("English") == 4) {
			message = "Atenção! As linhas não foram salvas! Fechar tela?";
		} else if (PlayerPrefs.GetInt ("English") == 5) {
			message = "Paralajmërim! Lines nuk u ruajt! Afër ekran?";
		} else if (PlayerPrefs.GetInt ("English") == 6) {
			message = "¡Advertencia! ¡Las líneas no se salvaron! Cerrar De todos modos?";
		} else if (PlayerPrefs.GetInt ("English") == 7) {
			message = "Предупреждение! Линии не были сохранены! Закрыть Так или иначе?";
		} else if (PlayerPrefs.GetInt ("English") == 8) {
			message = "경고! 선이 저장되지 않았습니다! 어쨌든 닫으시겠습니까?";
		} else if (PlayerPrefs.GetInt ("English") == 9) {
			message = "警告：音乐线没有保存！要关闭吗？";
		}
		// The result is one of ten literals or the empty default, never null, because both sources
		// are non-null strings.
		return message;
	}

	/// <summary>
	/// Confirmation text after music lines are saved, a short statement rather than a question. For
	/// a stored 2, the first two comparisons fail and the third picks the French sentence.
	/// </summary>
	public static string SuccessfulLineSaveFunc ()
	{
		// An out-of-range index leaves this empty, so a blank success message means the stored
		// index lies outside 0 to 9.
		string message = string.Empty;
		if (PlayerPrefs.GetInt ("English") == 0) {
			message = "Music lines saved!";
		} else if (PlayerPrefs.GetInt ("English") == 1) {
			message = "¡Líneas musicales guardadas!";
		} else if (PlayerPrefs.GetInt ("English") == 2) {
			message = "Les lignes de musique sont sauvegardées!";
		} else if (PlayerPrefs.GetInt ("English") == 3) {
			message = "Linee Musicali salvate!";
		} else if (PlayerPrefs.GetInt ("English") == 4) {
			message = "Linhas de música salvas!";
		} else if (PlayerPrefs.GetInt ("English") == 5) {
			message = "Linjat muzikë ruajt!";
		} else if (PlayerPrefs.GetInt ("English") == 6) {
			message = "¡Líneas de música guardadas!";
		} else if (PlayerPrefs.GetInt ("English") == 7) {
			message = "Музыкальные линии сохранены!";
		} else if (PlayerPrefs.GetInt ("English") == 8) {
			message = "음악 라인이 저장되었습니다!";
		} else if (PlayerPrefs.GetInt ("English") == 9) {
			message = "音乐线已保存！";
		}
		return message;
	}

	/// <summary>
	/// Warning that the current lines will be replaced, ending in a question. The key is read again
	/// in each branch instead of once into a local. The outcome matches a single read because
	/// nothing in the chain writes the key.
	/// </summary>
	public static string OverwritingLinesFunc ()
	{
		// The variable is declared before the chain so that every path has a value to return, even
		// when no branch assigns one.
		string message = string.Empty;
		if (PlayerPrefs.GetInt ("English") == 0) {
			message = "Warning: Current lines will be overwritten! Continue?";
		} else if (PlayerPrefs.GetInt ("English") == 1) {
			message = "Atención: ¡Las lineas actuales van a sobrescribirse! ¿Continuar?";
		} else if (PlayerPrefs.GetInt ("English") == 2) {
			message = "Attention! Les lignes actuelles seront écrasées! Continuer?";
		} else if (PlayerPrefs.GetInt ("English") == 3) {
			message = "Attenzione: Le linee correnti saranno sovrascritte! Continuare?";
		} else if (PlayerPrefs.GetInt ("English") == 4) {
			message = "Atenção! As linhas atuais serão substituídas! Continuar?";
		} else if (PlayerPrefs.GetInt ("English") == 5) {
			message = "Paralajmërim! Linjat e tanishme do të jetë prishësh! Vazhdo? ";
		} else if (PlayerPrefs.GetInt ("English") == 6) {
			message = "¡Advertencia! ¡Las líneas actuales serán sobrescritas! ¿Continuar?";
		} else if (PlayerPrefs.GetInt ("English") == 7) {
			message = "Предупреждение! Текущие линии будут перезаписаны! Продолжать?";
		} else if (PlayerPrefs.GetInt ("English") == 8) {
			message = "경고! 현재 줄을 덮어 씁니다! 잇다?";
		} else if (PlayerPrefs.GetInt ("English") == 9) {
			message = "警告：已保存的音乐线会被覆盖！要继续吗？";
		}
		// A language index that is set but has no branch, such as 12, reaches this return with the
		// empty string unchanged.
		return message;
	}

	/// <summary>
	/// Text saying music lines must be generated first, a plain statement. With a stored 5, the
	/// chain stops at the sixth comparison and returns the Albanian sentence.
	/// </summary>
	public static string LinesRequiredFunc ()
	{
		string message = string.Empty;
		if (PlayerPrefs.GetInt ("English") == 0) {
			message = "You need to generate Music Lines first!";
		} else if (PlayerPrefs.GetInt ("English") == 1) {
			message = "¡Tienes que generar las líneas musicales primero!";
		} else if (PlayerPrefs.GetInt ("English") == 2) {
			message = "Vous devez générer des lignes musicales en premier!";
		} else if (PlayerPrefs.GetInt ("English") == 3) {
			message = "Devi prima generare le Linee Musicali!";
		} else if (PlayerPrefs.GetInt ("English") == 4) {
			message = "Você precisa gerar linhas de música primeiro!";
		} else if (PlayerPrefs.GetInt ("English") == 5) {
			message = "Ju duhet për të gjeneruar Muzikë Linjat parë!";
		} else if (PlayerPrefs.GetInt ("English") == 6) {
			message = "¡Necesitas generar primero Music Lines!";
		} else if (PlayerPrefs.GetInt ("English") == 7) {
			message = "Вы должны генерировать музыкальные линии в первую очередь!";
		} else if (PlayerPrefs.GetInt ("English") == 8) {
			message = "음악 라인을 먼저 생성해야합니다!";
		} else if (PlayerPrefs.GetInt ("English") == 9) {
			message = "您先需要创建音乐线！";
		}
		// Ten literals and one default make eleven possible results; which one comes back depends
		// only on the stored integer at call time.
		return message;
	}

	/// <summary>
	/// Warning that a level will be erased permanently. Unlike several other warnings it is a
	/// statement, so the text itself does not ask for confirmation.
	/// </summary>
	public static string ClearLevelFunc ()
	{
		string message = string.Empty;
		if (PlayerPrefs.GetInt ("English") == 0) {
			message = "Warning: Level will be erased forever!";
		} else if (PlayerPrefs.GetInt ("English") == 1) {
			message = "Atención: ¡El nivel se borrará para siempre!";
		} else if (PlayerPrefs.GetInt ("English") == 2) {
			message = "Attention! Le niveau sera effacé pour toujours!";
		} else if (PlayerPrefs.GetInt ("English") == 3) {
			message = "Attenzione: il livello sarà eliminato per sempre!";
		} else if (PlayerPrefs.GetInt ("English") == 4) {
			message = "Atenção! O nível será apagado para sempre!";
		} else if (PlayerPrefs.GetInt ("English") == 5) {
			message = "Paralajmërim! Niveli do të fshihet përgjithmonë!";
		} else if (PlayerPrefs.GetInt ("English") == 6) {
			message = "¡Advertencia! ¡El nivel se borrará para siempre!";
		} else if (PlayerPrefs.GetInt ("English") == 7) {
			message = "Предупреждение! Уровень будут удалены навсегда!";
		} else if (PlayerPrefs.GetInt ("English") == 8) {
			message = "경고! 레벨이 영원히 지워집니다!";
		} else if (PlayerPrefs.GetInt ("English") == 9) {
			message = "警告：关卡会被永久删除！";
		}
		return message;
	}

	/// <summary>
	/// Text for going back with an unsaved level, phrased as a question. The selection is an
	/// if/else-if chain rather than a switch, but it behaves the same way: at most one literal is
	/// chosen, and the first index that matches wins.
	/// </summary>
	public static string UnsavedLevelChangesFunc ()
	{
		string message = string.Empty;
		if (PlayerPrefs.GetInt ("English") == 0) {
			message = "Warning: Level was not saved! Go back?";
		} else if (PlayerPrefs.GetInt ("English") == 1) {
			message = "Atención: ¡El nivel no se ha guardado! ¿Volver atrás de todas formas?";
		} else if (PlayerPrefs.GetInt ("English") == 2) {
			message = "Attention! Niveau n'a pas été sauvé! Retourner?";
		} else if (PlayerPrefs.GetInt ("English") == 3) {
			message = "Attenzione: livello non salvato! Tornare indietro comunque?";
		} else if (PlayerPrefs.GetInt ("English") == 4) {
			message = "Atenção! Nível não foi salvo! Volte?";
		} else if (PlayerPrefs.GetInt ("English") == 5) {
			message = "Paralajmërim! Niveli nuk u ruajt! Kthehu mbrapa?";
		} else if (PlayerPrefs.GetInt ("English") == 6) {
			message = "¡Advertencia! ¡El nivel no se salvó! ¿Regresa ? ";
		} else if (PlayerPrefs.GetInt ("English") == 7) {
			message = "Внимание: Уровень не был сохранен! Возвращаться?";
		} else if (PlayerPrefs.GetInt ("English") == 8) {
			message = "경고! 레벨이 저장되지 않았습니다! 돌아가요?";
		} else if (PlayerPrefs.GetInt ("English") == 9) {
			message = "警告：关卡没有保存！要返回吗？";
		}
		// Because the method always reads the preference at call time, calling it again right
		// after the language value changes returns the new language without any cache to clear.
		return message;
	}

	/// <summary>
	/// Statement that every level needs both secret keys. For a stored 7, indices 0 to 6 fail, the
	/// eighth comparison matches, and the Russian text is returned.
	/// </summary>
	public static string KeysRequiredFunc ()
	{
		string message = string.Empty;
		if (PlayerPrefs.GetInt ("English") == 0) {
			message = "All levels require both Secret Keys";
		} else if (PlayerPrefs.GetInt ("English") == 1) {
			message = "Todos los niveles requieren las dos llaves secretas";
		} else if (PlayerPrefs.GetInt ("English") == 2) {
			message = "Tous les niveaux exigent les deux clés secrètes";
		} else if (PlayerPrefs.GetInt ("English") == 3) {
			message = "Tutti i livelli richiedono entrambe le Chiavi Segretee";
		} else if (PlayerPrefs.GetInt ("English") == 4) {
			message = "Todos os níveis requerem as duas chaves secretas";
		} else if (PlayerPrefs.GetInt ("English") == 5) {
			message = "Të gjitha nivelet e kërkojnë dy Keys Sekret";
		} else if (PlayerPrefs.GetInt ("English") == 6) {
			message = "Todos los niveles requieren ambas claves secretas";
		} else if (PlayerPrefs.GetInt ("English") == 7) {
			message = "Все уровни требуют как секретные ключи";
		} else if (PlayerPrefs.GetInt ("English") == 8) {
			message = "모든 레벨은 비밀 키를 필요로합니다.";
		} else if (PlayerPrefs.GetInt ("English") == 9) {
			message = "全部关卡需要两个神秘钥匙";
		}
		return message;
	}

	/// <summary>
	/// Short success text after a level is saved. Indices 1 and 6 each hold their own Spanish
	/// literal, so editing one does not change the other.
	/// </summary>
	public static string SuccessfulLevelSaveFunc ()
	{
		// Same empty default as the other lookups; nothing here checks the level or its save
		// state.
		string message = string.Empty;
		if (PlayerPrefs.GetInt ("English") == 0) {
			message = "Level saved!";
		} else if (PlayerPrefs.GetInt ("English") == 1) {
			message = "¡Nivel guardado!";
		} else if (PlayerPrefs.GetInt ("English") == 2) {
			message = "Niveau sauvegardé!";
		} else if (PlayerPrefs.GetInt ("English") == 3) {
			message = "Livello Salvato!";
		} else if (PlayerPrefs.GetInt ("English") == 4) {
			message = "Nível salvo!";
		} else if (PlayerPrefs.GetInt ("English") == 5) {
			message = "Niveli ruajt!";
		} else if (PlayerPrefs.GetInt ("English") == 6) {
			message = "Nivel guardado!";
		} else if (PlayerPrefs.GetInt ("English") == 7) {
			message = "Уровень сохранен!";
		} else if (PlayerPrefs.GetInt ("English") == 8) {
			message = "레벨 저장 됨!";
		} else if (PlayerPrefs.GetInt ("English") == 9) {
			message = "已保存关卡！";
		}
		return message;
	}

	/// <summary>
	/// Text saying the level needs a name. The method never looks at a name; it only maps the
	/// stored language index to the matching sentence.
	/// </summary>
	public static string NameRequiredFunc ()
	{
		string message = string.Empty;
		if (PlayerPrefs.GetInt ("English") == 0) {
			message = "Your level needs a name!";
		} else if (PlayerPrefs.GetInt ("English") == 1) {
			message = "¡Tu nivel necesita un nombre!";
		} else if (PlayerPrefs.GetInt ("English") == 2) {
			message = "Ton niveau a besoin d’un nom!";
		} else if (PlayerPrefs.GetInt ("English") == 3) {
			message = "Il tuo livello necessita un nome!";
		} else if (PlayerPrefs.GetInt ("English") == 4) {
			message = "Seu nível precisa de um nome!";
		} else if (PlayerPrefs.GetInt ("English") == 5) {
			message = "Niveli juaj ka nevojë për një emër!";
		} else if (PlayerPrefs.GetInt ("English") == 6) {
			message = "¡Tu nivel necesita un nombre! ";
		} else if (PlayerPrefs.GetInt ("English") == 7) {
			message = "Вашему уровню нужно дать название!";
		} else if (PlayerPrefs.GetInt ("English") == 8) {
			message = "레벨에 이름이 필요합니다!";
		} else if (PlayerPrefs.GetInt ("English") == 9) {
			message = "你的关卡需要个名称！";
		}
		return message;
	}

	/// <summary>
	/// Longer text for a failed server connection, asking the user to check Internet access and try
	/// again. The method makes no network call and tests no connection; it only chooses text.
	/// </summary>
	public static string NoServerConnectionFunc ()
	{
		string message = string.Empty;
		// Each literal is one sentence pair with no line breaks, so any wrapping depends on where
		// the string is displayed.
		if (PlayerPrefs.GetInt ("English") == 0) {
			message = "Could not establish a connection to the server. Verify you have Internet access and try again.";
		} else if (PlayerPrefs.GetInt ("English") == 1) {
			message = "No se ha podido establecer conexión con el servidor. Verifica tu conexión a Internet y vuelve a intentarlo.";
		} else if (PlayerPrefs.GetInt ("English") == 2) {
			message = "Pouvais pas établir une connection au server. Vérifié si vous avez une connection internet et ressayer";
		} else if (PlayerPrefs.GetInt ("English") == 3) {
			message = "Connessione al server non stabilita. Verifica di avere accesso ad Internet e riprova.";
		} else if (PlayerPrefs.GetInt ("English") == 4) {
			message = "Não é possível estabelecer conexão com o servidor. Verifique se tens acesso a Internet e tente novamente!";
		} else if (PlayerPrefs.GetInt ("English") == 5) {
			message = "Nuk mund të gjindet një lidhje me serverin.Verifiko se ju keni akses në internet dhe provoni përsëri!";
		} else if (PlayerPrefs.GetInt ("English") == 6) {
			message = "No se ha podido establecer conexión con el servidor. Verifica tu conexión a Internet y vuelve a intentarlo.";
		} else if (PlayerPrefs.GetInt ("English") == 7) {
			message = "Не удалось создать подключение к серверу. Проверьте ваше подключение к Интернету и попробуйте снова.";
		} else if (PlayerPrefs.GetInt ("English") == 8) {
			message = "서버에 연결할 수 없습니다. 인터넷에 연결되어 있는지 확인하고 다시 시도하세요.";
		} else if (PlayerPrefs.GetInt ("English") == 9) {
			message = "无法建立个服务器连接。检查你有没有互联网后再重试。";
		}
		return message;
	}

	/// <summary>
	/// Text for an activation email that could not be sent, asking the user to check the address
	/// they entered. The literal has no placeholder, so the address is not inserted into the
	/// message.
	/// </summary>
	public static string BadEmailFunc ()
	{
		string message = string.Empty;
		if (PlayerPrefs.GetInt ("English") == 0) {
			message = "Activation email couldn't be sent! Please check the email you entered and try again.";
		} else if (PlayerPrefs.GetInt ("English") == 1) {
			message = "¡El correo de activación no ha podido ser enviado! Por favor revisa el correo electrónico que has introducido y vuelve a intentarlo.";
		} else if (PlayerPrefs.GetInt ("English") == 2) {
			message = "Email d’activation ne pouvais pas être envoyer! Faite être sur que vous avez entrer le bon email et ressayer.";
		} else if (PlayerPrefs.GetInt ("English") == 3) {
			message = "E-mail di attivazione non inviata! per favore controlla la mail che hai inserito e riprova.";
		} else if (PlayerPrefs.GetInt ("English") == 4) {
			message = "O e-mail de ativação não pôde ser enviado! Verifique o e-mail que você digitou e tente novamente.";
		} else if (PlayerPrefs.GetInt ("English") == 5) {
			message = "E-maili i aktivizimit nuk mundi të dergohej! Ju lutemi shikoni e-mailin e vendosur dhe provoni përsëri.";
		} else if (PlayerPrefs.GetInt ("English") == 6) {
			message = "¡La activación por correo no pudo ser enviada! Por favor revisa el correo que introduciste e intenta de nuevo";
		} else if (PlayerPrefs.GetInt ("English") == 7) {
			message = "Не удалось отправить сообщение с подтверждением аккаунта! Пожалуйста, проверьте правильность введения вашей электронной почты и попробуйте отправить сообщение снова.";
		} else if (PlayerPrefs.GetInt ("English") == 8) {
			message = "활성화 이메일을 보낼 수 없습니다! 입력한 이메일을 확인하고 다시 시도해보세요.";
		} else if (PlayerPrefs.GetInt ("English") == 9) {
			message = "开启消息未发送！请检查你输入的邮件后再重试。";
		}
		return message;
	}

	/// <summary>
	/// Generic request-failure text asking the user to retry later. No error code or detail is
	/// passed in, so every failure routed through this method shows the same sentence for a given
	/// language.
	/// </summary>
	public static string MySQLErrorFunc ()
	{
		string message = string.Empty;
		if (PlayerPrefs.GetInt ("English") == 0) {
			message = "An error occurred while trying to process your request. Please try again later.";
		} else if (PlayerPrefs.GetInt ("English") == 1) {
			message = "Ha ocurrido un error al intentar procesar tu solicitud. Por favor intentalo más tarde.";
		} else if (PlayerPrefs.GetInt ("English") == 2) {
			message = "Une erreur c’est produit pendant le processus de ta demande. Ressayer plus tard s’il vous plaît.";
		} else if (PlayerPrefs.GetInt ("English") == 3) {
			message = "Un errore è occorso mentre il server tentava di processare la tua richiesta. Per favore riprova più tardi.";
		} else if (PlayerPrefs.GetInt ("English") == 4) {
			message = "Ocorreu um erro ao tentar processar a sua solicitação. Por favor, tente novamente mais tarde.";
		} else if (PlayerPrefs.GetInt ("English") == 5) {
			message = "Kishte një problem gjatë procesimit të kërkesës tuaj.Ju lutem provoni më vonë.";
		} else if (PlayerPrefs.GetInt ("English") == 6) {
			message = "Un error ocurrió mientras se intentaba procesar tu petición. Pero favor Inténtalo otra vez más tarde.";
		} else if (PlayerPrefs.GetInt ("English") == 7) {
			message = "Произошла ошибка при выполнении операции. Пожалуйста, попробуйте снова через некоторое время.";
		} else if (PlayerPrefs.GetInt ("English") == 8) {
			message = "요청을 처리하는 중 오류가 발생했습니다. 나중에 다시 시도 해주십시오.";
		} else if (PlayerPrefs.GetInt ("English") == 9) {
			message = "在处理你的请求时出错了。请稍后再重试。";
		}
		return message;
	}

	/// <summary>
	/// Registration-success text that also tells the user to look in junk or spam mail. It is one
	/// of the longest literals here in most languages.
	/// </summary>
	public static string SuccessfulRegistrationFunc ()
	{
		string message = string.Empty;
		if (PlayerPrefs.GetInt ("English") == 0) {
			message = "Registration successful! Please activate your account via the email sent to the provided address. (Try checking Junk/Spam Mail)";
		} else if (PlayerPrefs.GetInt ("English") == 1) {
			message = "¡Resgistro completado! Por favor verifica tu cuenta desde el correo de confirmación enviado a el correo que se ha introducido. (Revisa el Spam o correo basura)";
		} else if (PlayerPrefs.GetInt ("English") == 2) {
			message = "Votre demande a été accepter! Activer votre compte via le email envoyer a l’adresse email donner. (Regarder dans votre spam si vous le trouver pas)";
		} else if (PlayerPrefs.GetInt ("English") == 3) {
			message = "Registrazione effettuata! Per favore attiva il tuo Account via la mail inviata all'indirizzo da te provvisto. (Prova a controllare la cartella Spazzatura/Spam)";
		} else if (PlayerPrefs.GetInt ("English") == 4) {
			message = "Registo bem sucedido! Ative sua conta por meio do e-mail enviado para o endereço fornecido. (Tente verificar a caixa de Spam)";
		} else if (PlayerPrefs.GetInt ("English") == 5) {
			message = "Regjistrimi i kryer me sukses! Ju lutemi aktivizojeni llogarinë tuaj përmes e-mailit të dërguar në adresën përkatëse. (Provoni te shikoni ne e-mailet Junk/Spam)";
		} else if (PlayerPrefs.GetInt ("English") == 6) {
			message = "¡Registro exitoso! Por favor activa tu cuenta vía el correo enviado a la dirección proveída (intenta revisar correo basura/spam)";
		} else if (PlayerPrefs.GetInt ("English") == 7) {
			message = "Регистрация выполнена успешно! Пожалуйста, подтвердите ваш аккаунт с помощью сообщения, которое было выслано на введёную вами электронную почту. (Проверьте папку со спамом/корзину)";
		} else if (PlayerPrefs.GetInt ("English") == 8) {
			message = "등록 성공! 제공된 주소로 발송 된 이메일을 통해 계정을 활성화하십시오. (정크 메일 / 스팸 메일 확인)";
		} else if (PlayerPrefs.GetInt ("English") == 9) {
			message = "注册成功！请用你收到的消息在你输入的邮箱来开启账号。（检查垃圾邮件）";
		}
		return message;
	}

	/// <summary>
	/// Text saying the account must be activated first. Selection uses the same ten-way index
	/// chain, and a missing key falls to index 0.
	/// </summary>
	public static string ActivationRequiredFunc ()
	{
		string message = string.Empty;
		if (PlayerPrefs.GetInt ("English") == 0) {
			message = "Your account needs to be activated first! Resend the activation email?";
		} else if (PlayerPrefs.GetInt ("English") == 1) {
			message = "¡Tu cuenta tiene que activarse primero! Revisa tu correo para el mensaje de activación.";
		} else if (PlayerPrefs.GetInt ("English") == 2) {
			message = "Ton compte a besoin d’être activer avant! Activer votre compte via le email envoyer a l’adresse email donner.";
		} else if (PlayerPrefs.GetInt ("English") == 3) {
			message = "Il tuo account deve essere attivato prima! Controlla la tua mail per il messaggio di attivazione.";
		} else if (PlayerPrefs.GetInt ("English") == 4) {
			message = "Sua conta precisa ser ativada primeiro! Verifique seu e-mail para uma mensagem de ativação.";
		} else if (PlayerPrefs.GetInt ("English") == 5) {
			message = "Llogaria juaj duhet të aktivizohet fillimisht! Shikoni e-mailin tuaj për një mesazh aktivizues.";
		} else if (PlayerPrefs.GetInt ("English") == 6) {
			message = "¡Tu cuenta necesita ser activada primero! Revisa tu correo para un mensaje de activación.";
		} else if (PlayerPrefs.GetInt ("English") == 7) {
			message = "Ваша учетная запись должна быть активирована первым!Проверьте вашу электронную почту сообщение об активации.";
		} else if (PlayerPrefs.GetInt ("English") == 8) {
			message = "먼저 귀하의 계정을 활성화해야합니다! 이메일에서 활성화 메시지를 확인하십시오.";
		} else if (PlayerPrefs.GetInt ("English") == 9) {
			message = "你的账号需要被开启先！检查你的邮件来看开启消息。";
		}
		return message;
	}

	/// <summary>
	/// Text for a wrong username or password. The method receives no credentials; for a stored 4 it
	/// returns the Portuguese sentence after five comparisons.
	/// </summary>
	public static string IncorrectCredentialsFunc ()
	{
		string message = string.Empty;
		if (PlayerPrefs.GetInt ("English") == 0) {
			message = "Incorrect username or password! Please try again.";
		} else if (PlayerPrefs.GetInt ("English") == 1) {
			message = "¡Nombre o contraseña incorrectos! Por favor intentalo de nuevo.";
		} else if (PlayerPrefs.GetInt ("English") == 2) {
			message = "Nom d’utilisateur ou Mot de pas mauvais. Ressayer a nouveau. ";
		} else if (PlayerPrefs.GetInt ("English") == 3) {
			message = "Nome utente o Password incorretti! Per favore riprova.";
		} else if (PlayerPrefs.GetInt ("English") == 4) {
			message = "Usuário ou senha incorretos! Por favor, tente novamente.";
		} else if (PlayerPrefs.GetInt ("English") == 5) {
			message = "Emri i llogarisë ose fjalëkalimi i vendosur gabimisht! Ju lutem provoni përsëri.";
		} else if (PlayerPrefs.GetInt ("English") == 6) {
			message = "¡Nombre de usuario incorrecto o contraseña! Por favor Inténtalo de nuevo.";
		} else if (PlayerPrefs.GetInt ("English") == 7) {
			message = "Неправильный логин или пароль! Пожалуйста, попробуйте снова через некоторое время.";
		} else if (PlayerPrefs.GetInt ("English") == 8) {
			message = "잘못된 사용자 이름 또는 비밀번호! 다시 시도하십시오.";
		} else if (PlayerPrefs.GetInt ("English") == 9) {
			message = "用户名或密码错误！请重试。";
		}
		// Repeated calls with the same stored index return equal strings, so comparing or caching
		// the result is stable until the preference changes.
		return message;
	}

	/// <summary>
	/// Prompt asking whether to verify now that the level can be finished and both secret keys
	/// collected before submitting. Every language version is phrased as a yes/no question.
	/// </summary>
	public static string LevelVerificationFunc ()
	{
		string message = string.Empty;
		if (PlayerPrefs.GetInt ("English") == 0) {
			message = "Before submitting the level, you must verify it is beatable and possible to collect both Secret Keys. Do so now?";
		} else if (PlayerPrefs.GetInt ("English") == 1) {
			message = "Antes de publicar el nivel, debes confirmar que sea posible tanto superarlo como coger las dos llaves secretas. ¿Puedes hacerlo?";
		} else if (PlayerPrefs.GetInt ("English") == 2) {
			message = "Avant de soumettre un niveau, il faut que tu vérifie si il est battable avec les 2 clés secrète. Essayer maintenait?";
		} else if (PlayerPrefs.GetInt ("English") == 3) {
			message = "Prima di inviare un livello, devi verificare che sia possibile da finite e devi collezionare entrambe le Chiavi Segrete. Vuoi farlo ora?";
		} else if (PlayerPrefs.GetInt ("English") == 4) {
			message = "Antes de submeter o nível, você deve verificar que é possível coletar ambas as chaves secretas. Deseja fazer isso agora?";
		} else if (PlayerPrefs.GetInt ("English") == 5) {
			message = "Para se ta vendosni levelin,ju duhet te verifikoni se është mundësia për ta kryer dhe e mundur që të gjinden të dy Celësat Sekret.Doni të vazhdoni?";
		} else if (PlayerPrefs.GetInt ("English") == 6) {
			message = "Antes de compartir el nivel, debes verificar que se pueda completar y posible de colectar ambas llaves secretas. ¿Hacerlo ahora?";
		} else if (PlayerPrefs.GetInt ("English") == 7) {
			message = "Перед загрузкой уровня на сервер, нужно подтвердить его возможность, а также собрать оба Секретных Ключа. Хотите сделать это сейчас?";
		} else if (PlayerPrefs.GetInt ("English") == 8) {
			message = "레벨을 제출하기 전에 시크릿 키를 수집 할 수 있는지 확인해야합니다. 지금 해?";
		} else if (PlayerPrefs.GetInt ("English") == 9) {
			message = "上传关卡前，你必须验证可不可以完成和获取全部的秘密钥匙。现在弄？";
		}
		return message;
	}

	/// <summary>
	/// Statement that both secret keys must be collected to finish verification. Each call pays for
	/// the repeated preference reads; apart from that, returning the literal costs nothing.
	/// </summary>
	public static string KeyCollectionRequiredFunc ()
	{
		string message = string.Empty;
		if (PlayerPrefs.GetInt ("English") == 0) {
			message = "You must get both Secret Keys in order to finishing verifying the level.";
		} else if (PlayerPrefs.GetInt ("English") == 1) {
			message = "Debes conseguir las dos llaves secretas en orden para terminar de verificar el nivel.";
		} else if (PlayerPrefs.GetInt ("English") == 2) {
			message = "Il faut que tu collectionne les 2 clés secrète pour vérifier si le niveau est battable.";
		} else if (PlayerPrefs.GetInt ("English") == 3) {
			message = "Devi collezionare entrambe le Chiavi Segrete per finire di verificare il livello.";
		} else if (PlayerPrefs.GetInt ("English") == 4) {
			message = "Você deve obter ambas as chaves secretas para terminar de verificar o nível.";
		} else if (PlayerPrefs.GetInt ("English") == 5) {
			message = "Ju duhet të merrni të dy Celesat Sekret në mënyrë që të mund të verifikoni levelin.";
		} else if (PlayerPrefs.GetInt ("English") == 6) {
			message = "Debes obtener ambas llaves secretas en orden para terminar de verificar el nivel.";
		} else if (PlayerPrefs.GetInt ("English") == 7) {
			message = "Вы должны собрать оба Секретных Ключа для подтверждения уровня.";
		} else if (PlayerPrefs.GetInt ("English") == 8) {
			message = "레벨 확인을 완료하려면 두개의 시크릿 키를 얻어야 합니다.";
		} else if (PlayerPrefs.GetInt ("English") == 9) {
			message = "你必须获取全部的秘密钥匙来完成关卡验证。";
		}
		// A negative stored value fails every comparison, just as a value above 9 does, and ends
		// with "".
		return message;
	}

	/// <summary>
	/// Question asking whether to submit the verified level to the server. The method only returns
	/// text; no submission happens here.
	/// </summary>
	public static string SubmissionConfirmationFunc ()
	{
		string message = string.Empty;
		if (PlayerPrefs.GetInt ("English") == 0) {
			message = "Verification complete. Submit the level to the server?";
		} else if (PlayerPrefs.GetInt ("English") == 1) {
			message = "Verificación completa. ¿Quieres publicar el nivel?";
		} else if (PlayerPrefs.GetInt ("English") == 2) {
			message = "Vous avez fini le niveau. Soumettre le niveau au server?";
		} else if (PlayerPrefs.GetInt ("English") == 3) {
			message = "Verifica completata. Inviare il livello al server?";
		} else if (PlayerPrefs.GetInt ("English") == 4) {
			message = "Verificação concluída. Enviar o nível para o servidor?";
		} else if (PlayerPrefs.GetInt ("English") == 5) {
			message = "Verifikimi i kryer me sukses.Paraqit levelin tek serveri ?";
		} else if (PlayerPrefs.GetInt ("English") == 6) {
			message = "Verificación completa. Compartir el nievel en el servidor";
		} else if (PlayerPrefs.GetInt ("English") == 7) {
			message = "Подтверждение закончено. Загрузить уровень на сервер?";
		} else if (PlayerPrefs.GetInt ("English") == 8) {
			message = "확인 완료되었습니다. 레벨을 서버에 제출하시겠습니까?";
		} else if (PlayerPrefs.GetInt ("English") == 9) {
			message = "验证完成。把关卡上传到服务器？";
		}
		return message;
	}

	/// <summary>
	/// Success text after a level submission, a statement with no question.
	/// </summary>
	public static string SuccessfulLevelSubmissionFunc ()
	{
		// Empty until a branch assigns, with the same out-of-range rule as the other methods.
		string message = string.Empty;
		if (PlayerPrefs.GetInt ("English") == 0) {
			message = "Level submission successful!";
		} else if (PlayerPrefs.GetInt ("English") == 1) {
			message = "¡Nivel publicado con exito!";
		} else if (PlayerPrefs.GetInt ("English") == 2) {
			message = "Soumission du niveau approuver! ";
		} else if (PlayerPrefs.GetInt ("English") == 3) {
			message = "Invio del livello riuscito!";
		} else if (PlayerPrefs.GetInt ("English") == 4) {
			message = "Envio de nível bem-sucedido!";
		} else if (PlayerPrefs.GetInt ("English") == 5) {
			message = "Paraqitja e levelit e kryer me sukses!";
		} else if (PlayerPrefs.GetInt ("English") == 6) {
			message = "El nivel se compartió exitosamente";
		} else if (PlayerPrefs.GetInt ("English") == 7) {
			message = "Уровень был загружен успешно!";
		} else if (PlayerPrefs.GetInt ("English") == 8) {
			message = "레벨 제출 성공!";
		} else if (PlayerPrefs.GetInt ("English") == 9) {
			message = "已成功上传关卡！";
		}
		return message;
	}

	/// <summary>
	/// Progress text ending in an ellipsis, describing level data being sent to the server. The
	/// literal is fixed and has no progress value inserted into it.
	/// </summary>
	public static string LevelSubmissionFunc ()
	{
		string message = string.Empty;
		if (PlayerPrefs.GetInt ("English") == 0) {
			message = "Submitting level data to server ...";
		} else if (PlayerPrefs.GetInt ("English") == 1) {
			message = "Subiendo datos del nivel al servidor s...";
		} else if (PlayerPrefs.GetInt ("English") == 2) {
			message = "Soumission du niveau au server ...";
		} else if (PlayerPrefs.GetInt ("English") == 3) {
			message = "Inviando i dati del livello al server ...";
		} else if (PlayerPrefs.GetInt ("English") == 4) {
			message = "Enviando dados de nível para o servidor ...";
		} else if (PlayerPrefs.GetInt ("English") == 5) {
			message = "Paraqitja e dates së nivelit tek serveri ...";
		} else if (PlayerPrefs.GetInt ("English") == 6) {
			message = "Enviando los datos del nivel al servidor ...";
		} else if (PlayerPrefs.GetInt ("English") == 7) {
			message = "Загрузка данных уровня на сервер ...";
		} else if (PlayerPrefs.GetInt ("English") == 8) {
			message = "레벨데이터를 서버에 제출중 ...";
		} else if (PlayerPrefs.GetInt ("English") == 9) {
			message = "正在上传关卡数据至服务器…";
		}
		// With a stored 8, nine comparisons run before the Korean text is assigned and returned
		// here.
		return message;
	}

	/// <summary>
	/// Text saying a user must be signed in to submit a level. The method checks no sign-in state
	/// itself.
	/// </summary>
	public static string AccountRequiredFunc ()
	{
		string message = string.Empty;
		if (PlayerPrefs.GetInt ("English") == 0) {
			message = "You must be signed into an account to submit a level.";
		} else if (PlayerPrefs.GetInt ("English") == 1) {
			message = "Debes tener una cuenta para publicar un nivel.";
		} else if (PlayerPrefs.GetInt ("English") == 2) {
			message = "Il faut avoir un compte pour soumettre un niveau";
		} else if (PlayerPrefs.GetInt ("English") == 3) {
			message = "Devi avere un Account per inviare un livello.";
		} else if (PlayerPrefs.GetInt ("English") == 4) {
			message = "Você deve estar conectado a uma conta para enviar um nível.";
		} else if (PlayerPrefs.GetInt ("English") == 5) {
			message = "Ti duhet te jesh në një llogari per ta paraqitur levelin.";
		} else if (PlayerPrefs.GetInt ("English") == 6) {
			message = "Debes iniciar sesión en una cuenta para compartir un nivel.";
		} else if (PlayerPrefs.GetInt ("English") == 7) {
			message = "Вы должны войти в аккаунт для подтверждения уровня.";
		} else if (PlayerPrefs.GetInt ("English") == 8) {
			message = "레벨을 제출할려면 계정에 로그인해야합니다.";
		} else if (PlayerPrefs.GetInt ("English") == 9) {
			message = "你必须得登录在个账号才能上传个关卡。";
		}
		return message;
	}

	/// <summary>
	/// Confirmation that the activation email was sent again. Indices 1 and 6 return identical
	/// Spanish literals here.
	/// </summary>
	public static string ActivationEmailResentFunc ()
	{
		string message = string.Empty;
		if (PlayerPrefs.GetInt ("English") == 0) {
			message = "Activation email resent!";
		} else if (PlayerPrefs.GetInt ("English") == 1) {
			message = "Se ha enviado un correo electrónico de activación.";
		} else if (PlayerPrefs.GetInt ("English") == 2) {
			message = "Un email d'activation a été envoyé!";
		} else if (PlayerPrefs.GetInt ("English") == 3) {
			message = "Una e-mail di attivazione è stato inviato!";
		} else if (PlayerPrefs.GetInt ("English") == 4) {
			message = "Um e-mail de ativação foi enviado!";
		} else if (PlayerPrefs.GetInt ("English") == 5) {
			message = "Një email aktivizimi është dërguar!";
		} else if (PlayerPrefs.GetInt ("English") == 6) {
			message = "Se ha enviado un correo electrónico de activación.";
		} else if (PlayerPrefs.GetInt ("English") == 7) {
			message = "Письмо для активации отправлено повторно!";
		} else if (PlayerPrefs.GetInt ("English") == 8) {
			message = "활성화 이메일이 전송되었습니다!";
		} else if (PlayerPrefs.GetInt ("English") == 9) {
			message = "已发送激活电子邮件！";
		}
		return message;
	}

	/// <summary>
	/// Progress text for saving account data. Among these literals, only the English one ends with
	/// an ellipsis.
	/// </summary>
	public static string SavingAccountDataFunc ()
	{
		string message = string.Empty;
		if (PlayerPrefs.GetInt ("English") == 0) {
			message = "Saving account data...";
		} else if (PlayerPrefs.GetInt ("English") == 1) {
			message = "Guardar datos de la cuenta";
		} else if (PlayerPrefs.GetInt ("English") == 2) {
			message = "Enregistrement des données du compte";
		} else if (PlayerPrefs.GetInt ("English") == 3) {
			message = "Salvataggio dei dati di account";
		} else if (PlayerPrefs.GetInt ("English") == 4) {
			message = "Salvando dados da conta";
		} else if (PlayerPrefs.GetInt ("English") == 5) {
			message = "Ruajtja e të dhënat e llogarisë";
		} else if (PlayerPrefs.GetInt ("English") == 6) {
			message = "Guardar datos de la cuenta";
		} else if (PlayerPrefs.GetInt ("English") == 7) {
			message = "Сохранение данных учетной записи";
		} else if (PlayerPrefs.GetInt ("English") == 8) {
			message = "계정 데이터 저장 중";
		} else if (PlayerPrefs.GetInt ("English") == 9) {
			message = "保存帐户数据";
		}
		return message;
	}

	/// <summary>
	/// Success text after account data is saved. It follows the same index lookup, so a missing key
	/// returns the English sentence.
	/// </summary>
	public static string SuccessfulAccountSaveFunc ()
	{
		string message = string.Empty;
		if (PlayerPrefs.GetInt ("English") == 0) {
			message = "Account data saved!";
		} else if (PlayerPrefs.GetInt ("English") == 1) {
			message = "¡Los datos de la cuenta se guardan!";
		} else if (PlayerPrefs.GetInt ("English") == 2) {
			message = "Données de compte enregistrées!";
		} else if (PlayerPrefs.GetInt ("English") == 3) {
			message = "Dati dell'account salvati!";
		} else if (PlayerPrefs.GetInt ("English") == 4) {
			message = "Dados da conta salvos!";
		} else if (PlayerPrefs.GetInt ("English") == 5) {
			message = "Të dhënat e llogarisë ruajt!";
		} else if (PlayerPrefs.GetInt ("English") == 6) {
			message = "¡Los datos de la cuenta se guardan!";
		} else if (PlayerPrefs.GetInt ("English") == 7) {
			message = "Данные данные сохранены!";
		} else if (PlayerPrefs.GetInt ("English") == 8) {
			message = "계정 데이터가 저장되었습니다.";
		} else if (PlayerPrefs.GetInt ("English") == 9) {
			message = "帐户数据已保存！";
		}
		return message;
	}

	/// <summary>
	/// Short question confirming a level deletion. A stored 0 or a missing key returns "Delete
	/// level?" after a single comparison.
	/// </summary>
	public static string DeleteLevelConfirmFunc ()
	{
		string message = string.Empty;
		if (PlayerPrefs.GetInt ("English") == 0) {
			message = "Delete level?";
		} else if (PlayerPrefs.GetInt ("English") == 1) {
			message = "¿Eliminar nivel?";
		} else if (PlayerPrefs.GetInt ("English") == 2) {
			message = "Supprimer le niveau?";
		} else if (PlayerPrefs.GetInt ("English") == 3) {
			message = "Eliminare livello?";
		} else if (PlayerPrefs.GetInt ("English") == 4) {
			message = "Excluir nível?";
		} else if (PlayerPrefs.GetInt ("English") == 5) {
			message = "Fshij nivel?";
		} else if (PlayerPrefs.GetInt ("English") == 6) {
			message = "¿Borrar el nivel?";
		} else if (PlayerPrefs.GetInt ("English") == 7) {
			message = "Удалить уровень?";
		} else if (PlayerPrefs.GetInt ("English") == 8) {
			message = "수준을 삭제 하시겠습니까?";
		} else if (PlayerPrefs.GetInt ("English") == 9) {
			message = "删除级别？";
		}
		return message;
	}

	/// <summary>
	/// Statement that featured levels cannot be updated. It has the same structure as every lookup
	/// above, so an out-of-range index again yields "".
	/// </summary>
	public static string NoFeaturedUpdateFunc ()
	{
		string message = string.Empty;
		if (PlayerPrefs.GetInt ("English") == 0) {
			message = "Featured levels cannot be updated.";
		} else if (PlayerPrefs.GetInt ("English") == 1) {
			message = "No se pueden actualizar los niveles recomendados.";
		} else if (PlayerPrefs.GetInt ("English") == 2) {
			message = "Les niveaux en vedette ne peuvent pas être mis à jour.";
		} else if (PlayerPrefs.GetInt ("English") == 3) {
			message = "Non è possibile aggiornare i livelli selezionati.";
		} else if (PlayerPrefs.GetInt ("English") == 4) {
			message = "Os níveis em destaque não podem ser atualizados.";
		} else if (PlayerPrefs.GetInt ("English") == 5) {
			message = "Nivelet e zgjedhura nuk mund të përditësohen.";
		} else if (PlayerPrefs.GetInt ("English") == 6) {
			message = "Los niveles destacados no se pueden actualizar.";
		} else if (PlayerPrefs.GetInt ("English") == 7) {
			message = "Рекомендуемые уровни не могут быть обновлены.";
		} else if (PlayerPrefs.GetInt ("English") == 8) {
			message = "추천 수준은 업데이트 할 수 없습니다.";
		} else if (PlayerPrefs.GetInt ("English") == 9) {
			message = "精选级别无法更新。";
		}
		// Whatever the stored index, this return hands back a string without throwing; the only
		// external call in the method is PlayerPrefs.GetInt.
		return message;
	}
}
