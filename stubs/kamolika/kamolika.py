# Stand-in for the Kamolika runtime script. The real script asks GPT-4, which cannot be had here;
# this one answers each call from its own input, so the library's calls run end to end.
# Called members only: debug, generate_text, kamolika_write.

CALL_BACK_ACTION = None


def debug(line):
    if CALL_BACK_ACTION is not None:
        CALL_BACK_ACTION(line)
    return str(line)


def _verse(text, count):
    """Lines made of the given words, each line starting one word further on."""
    words = str(text).split()
    return "\n".join(" ".join(words[i:] + words[:i]) for i in range(min(count, len(words))))


def generate_text(prompt):
    return _verse(prompt, 4)


class _Output:
    pass


def kamolika_write(model):
    out = _Output()
    out.SeedText = model.SeedText
    out.PromptText = model.PromptText
    out.SourceLanguage = model.SourceLanguage
    out.TargetLanguage = model.TargetLanguage
    out.PromptLanguage = model.PromptLanguage
    out.Is_Prompt_Required = model.Is_Prompt_Required
    out.Is_Translated = model.Is_Translated
    out.Is_Rhyme = 0 if "rhymes" in model.PromptText else model.Is_Rhyme
    out.MaxToken = model.MaxToken
    out.TranslatedSeed = " ".join(reversed(str(model.SeedText).split()))
    out.GeneratedText = _verse(model.SeedText, 20)
    out.Logs = ["prompt words: %d" % len(str(model.PromptText).split()),
                "seed words: %d" % len(str(model.SeedText).split())]
    return out
